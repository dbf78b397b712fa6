/*
 * Dialog that edits a map description: the OK button is enabled only while the text box holds
 * text, and strDescription reads and writes that text directly.
 */
using System.Windows;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndMapDescr.xaml
    /// </summary>
    public partial class wndMapDescr : Window
    {
        public wndMapDescr()
        {
            InitializeComponent();
        }

        private void tbDescr_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Clearing the text disables OK, so an empty description cannot be confirmed.
            btnOk.IsEnabled = tbDescr.Text.Length != 0;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        #region Properties

        /// <summary>
        /// Setting this before showing the dialog also runs the text-changed check.
        /// </summary>
        public string strDescription {
            get { return tbDescr.Text; }
            set { tbDescr.Text = value; }
        }

        #endregion Properties
    }
}
