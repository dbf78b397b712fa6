/*
 * Sets up a battle between two to four script-driven tanks and launches it. The constructor checks
 * the resource folders, lists the map and tank files by bare name, and fills the map list box and
 * the four tank combo boxes. The chosen map then decides which of the optional third and fourth
 * player rows can be switched on. Browse buttons, checkboxes and tank combos share handlers that
 * tell their rows apart by Tag or by sender. Start runs check() first, and only on a result of 1
 * builds the tank array with prepareForBattle and opens the battle window modally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Battleground
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Bare map names, without folder or extension; the full path is rebuilt from
        /// Tanks.Consts.strResMapsPath, the name and ".map" wherever a map file is read.
        /// </summary>
        private List<string> m_lstMapList;
        /// <summary>
        /// Bare tank names; the path is rebuilt from Tanks.Consts.strResTanksPath, the name and
        /// ".tank" both for descriptions and when building the battle.
        /// </summary>
        private List<string> m_lstTankList;
        /// <summary>
        /// Kept for the window's life so that players 3 and 4 get names from the same generator
        /// when their rows are checked later.
        /// </summary>
        private NameGenerator m_ngGenerator;

        public MainWindow()
        {
            InitializeComponent();

            // If the resource check fails the window closes, and the return stops the lists from
            // being built from folders that may not exist.
            if ( !Tanks.Consts.POST() )
            {
                MessageBox.Show( "Не могу найти папку ресурсов или одну из её подпапок!" );
                Close();
                return;
            }

            #region обнаружение карт

            var maps = Directory.EnumerateFiles( Tanks.Consts.strResMapsPath, "*.map" );

            m_lstMapList = new List<string>();

            foreach ( var map in maps )
            {
                var fi = new FileInfo( map );
                // For a file named desert.map, Name is "desert.map" and Extension is ".map", so
                // the substring keeps the first 6 characters, "desert".
                m_lstMapList.Add( fi.Name.Substring( 0, fi.Name.Length - fi.Extension.Length ) );//имя без расширения
            }

            lbxMapList.ItemsSource = m_lstMapList;

            #endregion

            #region обнаружение танков

            var tanks = Directory.EnumerateFiles( Tanks.Consts.strResTanksPath, "*.tank" );

            m_lstTankList = new List<string>();

            foreach ( var tank in tanks )
            {
                var fi = new FileInfo( tank );
                m_lstTankList.Add( fi.Name.Substring( 0, fi.Name.Length - fi.Extension.Length ) );//имя без расширения
            }


            // One list instance backs all four tank combo boxes, so every player picks from the
            // same set of tank names.
            cbP1Tank.ItemsSource = cbP2Tank.ItemsSource = cbP3Tank.ItemsSource = cbP4Tank.ItemsSource = m_lstTankList;

            #endregion

            m_ngGenerator = new NameGenerator();

            // Only the two always-present players are named up front; players 3 and 4 get a name
            // when their checkbox is checked.
            tbP1Commander.Text = m_ngGenerator.getName();
            tbP2Commander.Text = m_ngGenerator.getName();
        }

        #region обработчики главного меню

        //скрипты
        private void miScripts_Click( object sender, RoutedEventArgs e )
        {
            // Opened with Show rather than ShowDialog, so the editor runs alongside the main
            // window.
            wndScriptEditor scrEditor = new wndScriptEditor();

            scrEditor.Show();
        }
        
        //выбор скрипта
        private void btnP1Browse_Click( object sender, RoutedEventArgs e )
        {
            System.Windows.Forms.OpenFileDialog ofsScriptFile = new System.Windows.Forms.OpenFileDialog();

            ofsScriptFile.Title = "Выбор скрипта";
            ofsScriptFile.Filter = "Файлы скрипта |*.script";

            // Cancelling the dialog leaves the existing script path untouched.
            if ( ofsScriptFile.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                // The button's Tag, 1 to 4, picks which script text box receives the chosen path;
                // any other Tag leaves every box unchanged.
                switch ( Convert.ToInt32(( sender as Button ).Tag) )
                {
                    case 1://первый (и следующие) до танка 0
                        tbP1Script.Text = ofsScriptFile.FileName;
                        break;
                    case 2:
                        tbP2Script.Text = ofsScriptFile.FileName;
                        break;
                    case 3:
                        tbP3Script.Text = ofsScriptFile.FileName;
                        break;
                    case 4:
                        tbP4Script.Text = ofsScriptFile.FileName;
                        break;

                }
            }
        }
        #endregion

        private void lbxMapList_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            if ( lbxMapList.SelectedIndex != -1 )
            {
                lbMapDescr.Content = Tanks.GameMap.getDescription( Tanks.Consts.strResMapsPath + lbxMapList.SelectedItem.ToString() + ".map" );
                // The player count read from the map gates the optional rows: for a map of 3,
                // player 3's checkbox stays usable and player 4's is disabled; for 2, both are
                // disabled.
                int nAmount = Tanks.GameMap.getPlayerAmount( Tanks.Consts.strResMapsPath + lbxMapList.SelectedItem.ToString() + ".map" );

                chbP3Enable.IsEnabled = nAmount >= 3;
                chbP4Enable.IsEnabled = nAmount == 4;

                // A player the map has no place for is unchecked, and his row is put back as an
                // unchecking click would leave it.
                if ( !chbP3Enable.IsEnabled ) { chbP3Enable.IsChecked = false; chbP4Enable_Click( chbP3Enable, e ); }
                if ( !chbP4Enable.IsEnabled ) { chbP4Enable.IsChecked = false; chbP4Enable_Click( chbP4Enable, e ); }
            }
        }

        private void chbP4Enable_Click( object sender, RoutedEventArgs e )
        {
            // Each optional checkbox passes itself as sender: Tag 3 shows or hides row 3's
            // controls, Tag 4 enables or disables row 4's, each following the box's checked state.
            switch ( Convert.ToInt32( (sender as CheckBox).Tag ) )
            {
                case 3:
                    tbP3Commander.Visibility =
                    tbP3Script.Visibility =
                    btnP3Browse.Visibility =
                    cbP3Tank.Visibility =
                    cbP3TankColour.Visibility = ( ( sender as CheckBox ).IsChecked.Value ) ? Visibility.Visible : Visibility.Hidden;
                    break;

                case 4:
                    tbP4Commander.IsEnabled =
                    tbP4Script.IsEnabled =
                    btnP4Browse.IsEnabled =
                    cbP4Tank.IsEnabled =
                    cbP4TankColour.IsEnabled = ( sender as CheckBox ).IsChecked.Value;
                    break;
            }
        }

        //отображаем описание танка
        private void cbP1Tank_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Uses sender, so any tank combo box wired here writes to the single description area,
            // which then shows the tank picked last; an index of -1 means the selection was
            // cleared and is skipped.
            if ( ( sender as ComboBox ).SelectedIndex != -1 )
            {
                lbTankDescr.Text = Tanks.Tank.getDescr( Tanks.Consts.strResTanksPath + ( sender as ComboBox ).SelectedItem.ToString() + ".tank" );
            }
        }

        #region геймплей!

        private void chbP3Enable_Checked( object sender, RoutedEventArgs e )
        {
            // A name already present, typed or generated earlier, is kept when the box is checked
            // again.
            if ( tbP3Commander.Text.Length == 0 )
                tbP3Commander.Text = m_ngGenerator.getName();
        }

        private void chbP4Enable_Checked( object sender, RoutedEventArgs e )
        {
            if ( tbP4Commander.Text.Length == 0 )
                tbP4Commander.Text = m_ngGenerator.getName();
        }


        /// <summary>
        /// Expects check() to have returned 1, because it reads SelectedItem without null tests;
        /// the array holds only active players, in order, with player 4 always in the last slot.
        /// </summary>
        private void prepareForBattle(out OnGameTank[]ogtTanks, out string strMapFile)
        {
            strMapFile = Tanks.Consts.strResMapsPath + lbxMapList.SelectedItem.ToString() + ".map";

            //ниже правильно только для первых двух танков!
            int nAmount = 2;

            //добавляем 3-ий и 4-ый, если требуется
            if ( chbP3Enable.IsChecked.Value )
                ++nAmount;

            if ( chbP4Enable.IsChecked.Value )
                ++nAmount;


            ogtTanks = new OnGameTank[ nAmount ];

            ogtTanks[ 0 ] = new OnGameTank( Tanks.Consts.strResTanksPath + cbP1Tank.SelectedItem.ToString() + ".tank", tbP1Commander.Text, tbP1Script.Text, translateColor( cbP1TankColour.SelectedIndex ) );
            ogtTanks[ 1 ] = new OnGameTank( Tanks.Consts.strResTanksPath + cbP2Tank.SelectedItem.ToString() + ".tank", tbP2Commander.Text, tbP2Script.Text, translateColor( cbP2TankColour.SelectedIndex ) );

            if ( chbP3Enable.IsChecked.Value )
                ogtTanks[ 2 ] = new OnGameTank( Tanks.Consts.strResTanksPath + cbP3Tank.SelectedItem.ToString() + ".tank", tbP3Commander.Text, tbP3Script.Text, translateColor( cbP3TankColour.SelectedIndex ) );

            // With player 3 off and player 4 on, nAmount is 3, so player 4 lands at index 2, right
            // after player 2.
            if ( chbP4Enable.IsChecked.Value )
                ogtTanks[ nAmount - 1 ] = new OnGameTank( Tanks.Consts.strResTanksPath + cbP4Tank.SelectedItem.ToString() + ".tank", tbP4Commander.Text, tbP4Script.Text, translateColor( cbP4TankColour.SelectedIndex ) );
        }


        //переводим индекс цвета в Color
        private System.Windows.Media.Color translateColor( int nIndex )
        {
            // Red is both the colour for index 0 and the fallback for any index outside 0 to 5.
            System.Windows.Media.Color clColor = System.Windows.Media.Colors.Red;

            switch ( nIndex )
            {
                case 0:
                    clColor = System.Windows.Media.Colors.Red;
                    break;
                case 1:
                    clColor = System.Windows.Media.Colors.LimeGreen;
                    break;
                case 2:
                    clColor = System.Windows.Media.Colors.Yellow;
                    break;
                case 3:
                    clColor = System.Windows.Media.Colors.Black;
                    break;
                case 4:
                    clColor = System.Windows.Media.Colors.White;
                    break;
                case 5:
                    clColor = System.Windows.Media.Colors.Blue;
                    break;
            }

            return clColor;
        }

        private void btnStart_Click( object sender, RoutedEventArgs e )
        {
            // check() reports only the first problem it finds; every code but 1 just shows a
            // message and leaves the settings as they are.
            switch ( check() )
            {
                case 1://всё ок
                    
                    OnGameTank[] ogtTanks;
                    string strMapFile;

                    prepareForBattle( out ogtTanks, out strMapFile );

                    wndBattle battle = new wndBattle( strMapFile, ogtTanks );

                    // The battle is modal, so the settings can't change while it runs. A map that
                    // failed to load has already closed the window.
                    if ( battle.bIsLoaded )
                        battle.ShowDialog();
                    
                    break;
                case 0://неизвестная ошибка
                    MessageBox.Show( "неизвестная ошибка!" );
                    break;
                case -1://имя командира отсутствует
                    MessageBox.Show( "Имена командиров должны быть указаны" );
                    break;
                case -2://не выбран танк или его цвет
                    MessageBox.Show( "Нужно указать танки и их цвета!" );
                    break;
                case -3://не выбрана карта
                    MessageBox.Show( "Нужно выбрать карту" );
                    break;
                case -4://не выбран скрипт
                    MessageBox.Show( "Нужно выбрать скрипты для танков!" );
                    break;
                case -5://не уникальные цвета
                    MessageBox.Show( "Цвета игроков должны быть уникальны" );
                    break;
            }
        }

        //1 - всё ок!
        //все числа отрицательные - код ошибки
        private int check()
        {
            // Checks run in a fixed order (map, then each active player's tank and colour,
            // commander and script, then colour uniqueness), so the first failure decides the
            // code: if player 1 lacks a script and player 2 lacks a tank, -4 is returned.
            if ( lbxMapList.SelectedIndex == -1 )
                return -3;

            //самые базовые проверки первого танка
            if ( cbP1Tank.SelectedIndex == -1 || cbP1TankColour.SelectedIndex == -1 )
                return -2;
            if ( tbP1Commander.Text.Length == 0 )
                return -1;
            if ( tbP1Script.Text.Length == 0 )
                        return -4;

            //самые базовые проверки второго танка
            if ( cbP2Tank.SelectedIndex == -1 || cbP2TankColour.SelectedIndex == -1 )
                return -2;
            if ( tbP2Commander.Text.Length == 0 )
                return -1;
            if ( tbP2Script.Text.Length == 0 )
                        return -4;

            //танк 3 и 4 проверяются при условии их присутствия на сцене
            if ( chbP3Enable.IsChecked.Value )
            {
                if ( cbP3Tank.SelectedIndex == -1 || cbP3TankColour.SelectedIndex == -1 )
                    return -2;
                if ( tbP3Commander.Text.Length == 0 )
                    return -1;
                if ( tbP3Script.Text.Length == 0 )
                            return -4;
            }

            if ( chbP4Enable.IsChecked.Value )
            {
                if ( cbP4Tank.SelectedIndex == -1 || cbP4TankColour.SelectedIndex == -1 )
                    return -2;
                if ( tbP4Commander.Text.Length == 0 )
                    return -1;
                if ( tbP4Script.Text.Length == 0 )
                            return -4;
            }


            //уникальность цветов и заодно сравнивание всех цветов на активных игроках
            if ( cbP1TankColour.SelectedIndex == cbP2TankColour.SelectedIndex )
                return -5;
            // Colours are compared by combo box index, each pair of active players once; a colour
            // in a row whose box is unchecked is ignored, so it may repeat another player's
            // colour.
            if ( chbP3Enable.IsChecked.Value )
                if ( cbP1TankColour.SelectedIndex == cbP3TankColour.SelectedIndex ||
                    cbP3TankColour.SelectedIndex == cbP2TankColour.SelectedIndex )
                    return -5;
            if ( chbP4Enable.IsChecked.Value )
                if ( cbP1TankColour.SelectedIndex == cbP4TankColour.SelectedIndex ||
                    cbP2TankColour.SelectedIndex == cbP4TankColour.SelectedIndex ||
                    ( chbP3Enable.IsChecked.Value && cbP3TankColour.SelectedIndex == cbP4TankColour.SelectedIndex ) )
                    return -5;

            return 1;
        }

        #endregion

        private void miMapEditor_Click( object sender, RoutedEventArgs e )
        {
            // The relative file name resolves against the process's current directory, which need
            // not be the folder holding this program.
            if ( System.IO.File.Exists( "WorldBuilder.exe" ) )
                System.Diagnostics.Process.Start( "WorldBuilder.exe" );
            else
                MessageBox.Show( "Редактор карт (WorldBuilder.exe) не найден. Попробуйте его поискать.." );
        }

        private void miResults_Click( object sender, RoutedEventArgs e )
        {
            // Shown without ShowDialog, so the results window can stay open beside the main
            // window.
            wndResults wndRes = new wndResults();

            wndRes.Show();
        }
    }
}
