/*
 * Shows a statistics string in a window, and lets the user close it or save the text to a .txt
 * file chosen in a Windows Forms save dialog.
 */
using System;
using System.Windows;
using System.IO;
using Forms = System.Windows.Forms;

namespace Battleground {
    /// <summary>
    /// Логика взаимодействия для wndFullStat.xaml
    /// </summary>
    public partial class wndFullStat : Window {
        public wndFullStat(string strStat) {
            // This must run before tbStat is used, because it creates the text box.
            InitializeComponent();
            tbStat.Text = strStat;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e) {
            Forms.SaveFileDialog dialog = new Forms.SaveFileDialog();
            dialog.Filter = "Текстовые файлы |*.txt";
            dialog.Title = "Сохранить результаты";

            if (dialog.ShowDialog() == Forms.DialogResult.OK) {
                // Each "\n" becomes Environment.NewLine, so line breaks are kept in the saved
                // file.
                File.WriteAllText(dialog.FileName, tbStat.Text.Replace("\n", Environment.NewLine));
            }
        }
    }
}
