/*
 * Shows a table of wins and defeats per script. On load three text columns are built in code,
 * bound by property name to strScriptName, strWins and strDefeats, and then the ResultList is told
 * to show itself in the grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Battleground
{
    /// <summary>
    /// Interaction logic for wndResults.xaml
    /// </summary>
    public partial class wndResults : Window
    {
        private ResultList m_rlList;

        public wndResults()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_rlList = new ResultList();

            DataGridTextColumn col = new DataGridTextColumn();
            col.Header = "Скрипт";
            col.Width = 200;
            // Binding paths are resolved by name at run time, so a misspelled name gives an empty
            // column rather than a build error.
            col.Binding = new Binding("strScriptName");

            dgTable.Columns.Add(col);

            col = new DataGridTextColumn();
            col.Header = "Побед";
            col.Width = 100;
            col.Binding = new Binding("strWins");

            dgTable.Columns.Add(col);

            col = new DataGridTextColumn();
            col.Header = "Поражений";
            col.Width = 100;
            col.Binding = new Binding("strDefeats");

            dgTable.Columns.Add(col);

            m_rlList.Show(dgTable);
        }

    }
}
