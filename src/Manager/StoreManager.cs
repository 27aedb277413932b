/*
 * Reads and writes one XML-serialized object per file in the application's isolated storage, using
 * a new XmlSerializer for the given type on each call.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace MultiplicationTables.Manager
{
    public class StoreManager
    {
        /// <summary>
        /// Returns default(T), which is null for reference types, when no file exists at the
        /// location; otherwise it deserializes the whole file as a T.
        /// </summary>
        public static T Find<T>(string storeLocation)
        {
            var dataStore = default(T);
            using (var isoStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (isoStorage.FileExists(storeLocation))
                {
                    using (var fileStream = isoStorage.OpenFile(storeLocation, FileMode.Open))
                    {
                        var xs = new XmlSerializer(typeof(T));
                        var obj = xs.Deserialize(fileStream);
                        dataStore = (T)obj;
                    }
                }
            }
            return dataStore;
        }

        public static void Save<T>(string storeLocation, T data)
        {
            using (var isoStorage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // CreateFile replaces any existing file, so each save overwrites the whole stored
                // object.
                using (var fileStream = isoStorage.CreateFile(storeLocation))
                {
                    var xmlSerializer = new XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(fileStream, data);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
        }
    }
}
