/*
 * A dialog that asks for a tank file name and returns the text as typed in m_strFileName. Without
 * a given name it proposes the first one not already used by a .tank file in the resources folder.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.IO;

using Tanks;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndSaveTankAs.xaml
    /// </summary>
    public partial class wndSaveTankAs : Window
    {
        public String m_strFileName;

        public wndSaveTankAs()
        {
            InitializeComponent();

            string strFileName = "Tank";
            int  nCounter      = 1;

            // The search tries Tank, Tank1, Tank2 and so on: if Tank and Tank1 exist, Tank2 is
            // proposed.
            while (File.Exists(Consts.strResTanksPath + strFileName + ".tank"))
            {
                strFileName = String.Format("Tank{0}", nCounter++);
            }

            tbFileName.Text = strFileName;
        }

        public wndSaveTankAs(String fName)
        {
            InitializeComponent();

            // A given name is shown as it is, with no check for an existing file.
            if (fName != null)
            {
                tbFileName.Text = fName;
                return;
            }

            string strFileName = "Tank";
            int nCounter = 1;

            while (File.Exists(Consts.strResTanksPath + strFileName + ".tank"))
            {
                strFileName = String.Format("Tank{0}", nCounter++);
            }

            tbFileName.Text = strFileName;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only empty text is refused; any other text is accepted unchanged.
            if (tbFileName.Text.Length != 0)
            {
                m_strFileName = tbFileName.Text;

                DialogResult = true;
            }
            else
            {
                MessageBox.Show("Поле \"Имя файла танка\" должно быть заполнено!");
            }
        }
    }
}
