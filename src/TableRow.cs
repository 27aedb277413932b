/*
 * Bindable row of a table. As filled by MainViewModel.LoadData, LineOne is the table number,
 * LineTwo the multiplier and LineThree their product. Each setter raises PropertyChanged only on a
 * real change, and no setter recomputes another, so changing one line leaves LineThree as it was.
 */
using System.ComponentModel;

namespace MultiplicationTables
{
    public class TableRow : INotifyPropertyChanged
    {
        private int _lineOne;
        public int LineOne
        {
            get
            {
                return _lineOne;
            }
            set
            {
                if (value != _lineOne)
                {
                    _lineOne = value;
                    NotifyPropertyChanged("LineOne");
                }
            }
        }

        private int _lineTwo;
        public int LineTwo
        {
            get
            {
                return _lineTwo;
            }
            set
            {
                if (value != _lineTwo)
                {
                    _lineTwo = value;
                    NotifyPropertyChanged("LineTwo");
                }
            }
        }

        private int _lineThree;
        public int LineThree
        {
            get
            {
                return _lineThree;
            }
            set
            {
                if (value != _lineThree)
                {
                    _lineThree = value;
                    NotifyPropertyChanged("LineThree");
                }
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
