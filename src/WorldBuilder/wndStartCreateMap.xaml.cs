/*
 * Dialog that asks for the size of a new map. The two properties read the width and height
 * spinners each time they are read, so the caller reads them after ShowDialog returns true, which
 * the OK button sets.
 */
using System.Windows;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndStartCreateMap.xaml
    /// </summary>
    public partial class wndStartCreateMap : Window
    {
        // размеры новой карты в клетках
        public int m_nSelectedWidth {
            get { return udWidth.getValue(); }
        }

        public int m_nSelectedHeight {
            get { return udHeight.getValue(); }
        }

        public wndStartCreateMap()
        {
            InitializeComponent();

            // 16 x 10 клеток заполняют холст 800 x 500
            udWidth.setValue(16);
            udHeight.setValue(10);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return this value.
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
