/*
 * Dialog asking for a map file name, prefilled either with a given name or with the first free
 * "MapN" name in the maps folder. Save refuses an empty name.
 */
using System.Windows;
using System.IO;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndSaveMap.xaml
    /// </summary>
    public partial class wndSaveMap : Window
    {
        public string strSelectedName {
            get { return tbFileName.Text; }
        }

        public wndSaveMap(string strDefName)
        {
            InitializeComponent();

            // A given name is used as is, with no check for an existing file.
            if (strDefName != null) {
                tbFileName.Text = strDefName;
                return;
            }

            string strMapName = "Map";
            int intCount = 1;
            string strPath = strMapName;

            // Tries "Map", then "Map1", "Map2", and so on; if Map.map and Map1.map exist, the
            // field gets "Map2".
            while (File.Exists(Tanks.Consts.strResMapsPath+strPath+".map"))
                strPath = string.Format("{0}{1}", strMapName, intCount++);

            tbFileName.Text = strPath;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Shows a warning and keeps the dialog open when no name is given.
            if (tbFileName.Text.Length == 0)
            {
                MessageBox.Show("Имя карты не указано!");
                return;
            }

            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
