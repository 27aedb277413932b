/*
 * Bindable model of one multiplication table: its number, a readable form of that number, and its
 * rows. Each setter raises PropertyChanged only when the value actually changes.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace MultiplicationTables
{
    public class Table : INotifyPropertyChanged
    {
        private ObservableCollection<TableRow> _tableRows;
        public ObservableCollection<TableRow> TableRows
        {
            get
            {
                return _tableRows;
            }
            set
            {
                if (value != _tableRows)
                {
                    _tableRows = value;
                    NotifyPropertyChanged("TableRows");
                }
            }
        }

        private int _tableNumber;
        public int TableNumber
        {
            get
            {
                return _tableNumber;
            }
            set
            {
                if (value != _tableNumber)
                {
                    _tableNumber = value;
                    NotifyPropertyChanged("TableNumber");
                    // TableNumberString is derived from the number, so it is announced as well for
                    // its bindings to refresh.
                    NotifyPropertyChanged("TableNumberString");
                }
            }
        }

        public string TableNumberString
        {
            get
            {
                // Computed on every read from the current number; nothing is stored.
                return HumanFriendlyInteger.ToReadableInteger(_tableNumber);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        // Used to notify the page that a data context property changed
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
