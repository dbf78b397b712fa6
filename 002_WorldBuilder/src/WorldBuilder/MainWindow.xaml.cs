using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


using Tanks;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        protected GameMap m_currentMap;
        protected bool m_bIsSaved;
        protected bool m_bIsWorking; // открыта или создана карта

        public MainWindow()
        {
            InitializeComponent();
        }

        private void LoadObjects()
        {

        }

        private void miTanks_Click(object sender, RoutedEventArgs e)
        {
            wndTankEditor twndTankEditor = new wndTankEditor();
            twndTankEditor.Show();
        }

        private void miNewMap_Click(object sender, RoutedEventArgs e)
        {
            wndStartCreateMap twndNewMap = new wndStartCreateMap();
            // The canvas is resized only when the dialog closes with true; cancelling leaves the
            // current size.
            if (twndNewMap.ShowDialog().Value == true)
            {
                // Each map cell takes 50 canvas units per side, so a 16 by 10 map gives an 800 by
                // 500 canvas.
                cnvMap.Width = 50 * twndNewMap.m_nSelectedWidth;
                cnvMap.Height = 50 * twndNewMap.m_nSelectedHeight;
            }
        }
    }
}
