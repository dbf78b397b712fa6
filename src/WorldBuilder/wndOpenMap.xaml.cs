/*
 * Dialog that lists the maps in the maps resource folder by name without extension, and returns
 * the chosen one. The caller reads m_strSelectedMap after the dialog returns true.
 */
using System.Collections.Generic;
using System.Windows;
using System.IO;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndOpenMap.xaml
    /// </summary>
    public partial class wndOpenMap : Window
    {
        IEnumerable<string> strFileNames;

        public string m_strSelectedMap
        {
            // Throws if nothing is selected, so read it only after a true dialog result.
            get { return lbMapList.SelectedItem.ToString(); }
        }

        public wndOpenMap()
        {
            InitializeComponent();
        
            string strMapDir = Tanks.Consts.strResMapsPath;

            strFileNames = Directory.EnumerateFiles(strMapDir, "*.map");            

            foreach(string strFile in strFileNames)
            {
                FileInfo fInfo = new FileInfo(strFile);
                // Strips the extension, so "Desert.map" is shown as "Desert".
                lbMapList.Items.Add(fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length));

            }
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the dialog open until an item is selected.
            if (lbMapList.SelectedIndex == -1)
                return;

            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
