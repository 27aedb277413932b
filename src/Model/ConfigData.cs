/*
 * Holds the purchase flag that App reads and saves through StoreManager as data.xml.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using MultiplicationTables.Manager;

namespace MultiplicationTables.Model
{
    public class ConfigData
    {
        public ConfigData()
        {
        }

        public bool HasPurchasedLicense { get; set; }
    }
}
