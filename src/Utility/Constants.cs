/*
 * Holds the file name used as a store location for saved data.
 */
namespace MultiplicationTables.Utility
{
    public class Constants
    {
        public const string STORE_FILE = "data.xml";
    }
}
