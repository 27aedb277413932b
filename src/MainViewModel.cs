/*
 * Builds the collection of multiplication tables that MainPage binds to. Each Table gets ten rows
 * pairing its number with 1 to 10 and their product.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace MultiplicationTables
{
    public class MainViewModel : INotifyPropertyChanged
    {
        public MainViewModel()
        {
            this.Tables = new ObservableCollection<Table>();
        }

        public ObservableCollection<Table> Tables { get; private set; }

        public bool IsDataLoaded { get; private set; }

        /// <summary>
        /// Skips table numbers already present, so calling it again with an overlapping range adds
        /// no duplicates; for example, table 3 gets rows 3×1=3 up to 3×10=30. IsDataLoaded turns
        /// true even when startNumber exceeds endNumber and nothing is added.
        /// </summary>
        public void LoadData(int startNumber = 1, int endNumber = 20)
        {
            for (int currNumber = startNumber; currNumber <= endNumber; currNumber++)
            {
                if (!this.Tables.Any(t => t.TableNumber == currNumber))
                {
                    var table = new Table() { TableNumber = currNumber, TableRows = new ObservableCollection<TableRow>() };
                    for (int i = 1; i <= 10;i++)
                    {
                        table.TableRows.Add(new TableRow() { LineOne = currNumber, LineTwo = i, LineThree = currNumber * i });
                    }

                    this.Tables.Add(table);
                }
            }

            this.IsDataLoaded = true;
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
