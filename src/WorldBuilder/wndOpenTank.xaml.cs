/*
 * A dialog listing the tank files in a folder, the resources folder by default, without their
 * extensions. Open returns the chosen name in m_strSelectedTank.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.IO;

using Tanks;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndOpenTank.xaml
    /// </summary>
    public partial class wndOpenTank : Window
    {
        public String m_strSelectedTank { get; set; }

        public wndOpenTank(String strTankDir = null)
        {
            InitializeComponent();

            String strDir = Consts.strResTanksPath;               // место положения файлов
            if (strTankDir != null)
                strDir = strTankDir;

            // Only the top folder is searched, for files matching *.tank.
            var fileList = Directory.EnumerateFiles(strDir, "*.tank");

            foreach (String sFileName in fileList)
            {
                FileInfo curFileInfo = new FileInfo(sFileName);
                // The extension is cut off, so "Heavy.tank" is listed as "Heavy".
                lbTankList.Items.Add(curFileInfo.Name.Substring(0, curFileInfo.Name.Length - curFileInfo.Extension.Length));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, Open does nothing and the dialog stays open.
            if (lbTankList.SelectedIndex != -1)
            {
                m_strSelectedTank = lbTankList.SelectedItem.ToString();
                DialogResult = true;
            }
        }
    }
}
