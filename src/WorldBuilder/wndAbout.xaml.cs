using System.Windows;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndAbout.xaml
    /// </summary>
    public partial class wndAbout : Window
    {
        /// <summary>
        /// Information-only window with no input and no result for the caller.
        /// </summary>
        public wndAbout()
        {
            InitializeComponent();
        }
    }
}
