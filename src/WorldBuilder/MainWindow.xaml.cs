/*
 * Main window of the map editor. It opens, creates and saves GameMap files through dialogs, and
 * each left click on the canvas sets the clicked cell to the kind chosen in the combo box. showMap
 * makes a loaded or new map current and sets m_bIsWorking; until then the editing and saving
 * handlers return at once. m_strMapName decides whether Save writes directly or goes through Save
 * As.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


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
        protected string m_strMapName; // имя файла карты, null для новой

        public MainWindow()
        {
            InitializeComponent();
            // Each item's Tag holds the CellMode that a click applies.
            LoadObjects();
        }

        // виды, которые можно задать клетке карты
        private void LoadObjects()
        {
            cbObjectType.Items.Add(new ComboBoxItem() { Content = "Свободная земля", Tag = CellMode.Free });
            cbObjectType.Items.Add(new ComboBoxItem() { Content = "Препятствие", Tag = CellMode.Blocked });
            cbObjectType.Items.Add(new ComboBoxItem() { Content = "Стартовая точка", Tag = CellMode.SpawnTank });
            cbObjectType.SelectedIndex = 0;
        }

        private void cnvMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!m_bIsWorking || cbObjectType.SelectedItem == null)
                return;

            Point ptClick = e.GetPosition(cnvMap);
            // Cells are 50 pixels square, as GameMap.build lays them out; a click at (123, 49)
            // truncates to cell (2, 0).
            CellCoord ccCell = new CellCoord((int)(ptClick.X / 50), (int)(ptClick.Y / 50));
            // A click exactly on the far edge maps one cell past the map and is ignored.
            if (!m_currentMap.MapCells.ContainsKey(ccCell))
                return;

            // The map's player count is not updated here; saveToFile counts the SpawnTank cells
            // itself.
            m_currentMap.MapCells[ccCell].setKind((CellMode)((ComboBoxItem)cbObjectType.SelectedItem).Tag);
            // The effects layer is left out, so no one-shot effect is drawn or consumed.
            m_currentMap.Repaint(true, true, false);
        }

        private void btnClearMap_Click(object sender, RoutedEventArgs e)
        {
            if (!m_bIsWorking)
                return;

            foreach (MapCell mcCell in m_currentMap.MapCells.Values)
                mcCell.setKind(CellMode.Free);
            m_currentMap.Repaint(true, true, false);
        }

        private void miOpenMap_Click(object sender, RoutedEventArgs e)
        {
            wndOpenMap wndOpen = new wndOpenMap();
            wndOpen.Owner = this;
            if (wndOpen.ShowDialog() != true)
                return;

            // The new map shares the canvas, but build clears it only after the whole file has
            // been read, so a failed load leaves the current map shown.
            GameMap gmMap = new GameMap(cnvMap);
            // The codes are 1 for success, -1 for a wrong signature and 0 for any other failure.
            switch (gmMap.loadFromFile(Consts.strResMapsPath + wndOpen.m_strSelectedMap + ".map"))
            {
                case 1:
                    showMap(gmMap, wndOpen.m_strSelectedMap);
                    break;
                case -1:
                    MessageBox.Show("Это не файл карты!");
                    break;
                default:
                    MessageBox.Show("Неизвестная ошибка при загрузке карты!");
                    break;
            }
        }

        // сохранение под текущим именем, для новой карты - как "Сохранить как"
        private void miSaveMap_Click(object sender, RoutedEventArgs e)
        {
            if (!m_bIsWorking)
                return;

            // A map created new has no file name yet, so it is saved through the Save As path.
            if (m_strMapName == null)
                miSaveMapAs_Click(sender, e);
            else
                m_currentMap.saveToFile(Consts.strResMapsPath + m_strMapName + ".map");
        }

        private void miSaveMapAs_Click(object sender, RoutedEventArgs e)
        {
            if (!m_bIsWorking)
                return;

            wndSaveMap wndSave = new wndSaveMap(m_strMapName);
            wndSave.Owner = this;
            if (wndSave.ShowDialog() != true)
                return;

            wndMapDescr wndDescr = new wndMapDescr();
            wndDescr.Owner = this;
            wndDescr.strDescription = m_currentMap.strDescription;
            // Cancelling either dialog abandons the save and leaves both the name and the
            // description unchanged.
            if (wndDescr.ShowDialog() != true)
                return;

            m_currentMap.strDescription = wndDescr.strDescription;
            // The name is stored only after both dialogs are accepted, so later saves go to the
            // same file.
            m_strMapName = wndSave.strSelectedName;
            m_currentMap.saveToFile(Consts.strResMapsPath + m_strMapName + ".map");
        }

        private void miHelp_Click(object sender, RoutedEventArgs e)
        {
            wndAbout wndHelp = new wndAbout();
            wndHelp.Owner = this;
            wndHelp.ShowDialog();
        }

        private void miTanks_Click(object sender, RoutedEventArgs e)
        {
            wndTankEditor wndEditor = new wndTankEditor();
            // The tank editor opens modeless and without an owner, so it can stay open alongside
            // the map.
            wndEditor.Show();
        }

        private void miNewMap_Click(object sender, RoutedEventArgs e)
        {
            wndStartCreateMap wndNewMap = new wndStartCreateMap();
            if (wndNewMap.ShowDialog().Value)
            {
                GameMap gmMap = new GameMap(cnvMap);
                gmMap.createEmpty(wndNewMap.m_nSelectedWidth, wndNewMap.m_nSelectedHeight);
                showMap(gmMap, null);
            }
        }

        // открытая или новая карта становится текущей; strMapName - имя её файла, null для новой
        private void showMap(GameMap gmMap, string strMapName)
        {
            m_currentMap = gmMap;
            m_strMapName = strMapName;
            m_bIsWorking = true;
            // The canvas is sized to the grid: a 10 by 8 map gives 500 by 400.
            cnvMap.Width = 50 * gmMap.nWidth;
            cnvMap.Height = 50 * gmMap.nHeight;
            m_currentMap.Repaint(true, true, false);
        }
    }
}
