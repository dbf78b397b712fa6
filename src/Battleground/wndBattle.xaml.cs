/*
 * Window that runs one battle. It loads a map onto the canvas, puts the given tanks on the spawn
 * cells and shows stat panels for two to four players. Start creates a DispatcherTimer; each tick
 * advances every tank's script in array order, repaints, refreshes the stats when the map asks for
 * it, and ends the battle once exactly one tank is alive. A natural end records a win or a defeat
 * per script; Stop ends without recording.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tanks;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace Battleground
{
    public partial class wndBattle : Window
    {
        private GameMap m_Map;
        /// <summary>
        /// Indices 0 and 1 are read unconditionally by showInformation, the tick handler and
        /// IsOneAlive, so at least two tanks are required. Slots 2 and 3 are used only when Length
        /// is at least 3 or exactly 4.
        /// </summary>
        private OnGameTank[] m_ogtTanks;
        /// <summary>
        /// Stays null until btnStart_Click calls startBattle. btnStart_Click is also what enables
        /// the Pause and Stop buttons that use it.
        /// </summary>
        private DispatcherTimer tmTimer;

        // true when the map has loaded and the tanks are placed; a failed load closes the window
        public bool bIsLoaded
        {
            get { return m_ogtTanks != null; }
        }

        /// <summary>
        /// Builds only the UI, with no map or tanks, so bIsLoaded is false.
        /// </summary>
        public wndBattle()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// loadFromFile returns 1 on success, 0 or -1 on failure, and both failures close the
        /// window, which is then not to be shown. Tanks are placed only after a successful load.
        /// </summary>
        public wndBattle(string strMapFile, OnGameTank[] ogtTanks)
        {
            this.InitializeComponent();
            m_Map = new GameMap(cnvMap);
            switch(m_Map.loadFromFile(strMapFile))
            {
                case 1:
                    m_ogtTanks = ogtTanks;
                    placeTanks();
                    showInformation();
                    m_Map.Repaint(true, false, false);
                    break;
                case 0:
                    System.Windows.MessageBox.Show("Неизвестная ошибка при загрузке карты!");
                    this.Close();
                    return;
                case -1:
                    System.Windows.MessageBox.Show("Это не файл карты!");
                    this.Close();
                    return;
            }

            // Reached only after a successful load, since both failure cases return. Every cell
            // image gets the hover handler that fills tbCellInfo.
            foreach (CellCoord ccC in m_Map.MapCells.Keys)
            {
                m_Map.MapCells[ccC].m_ImgImage.MouseEnter += new System.Windows.Input.MouseEventHandler(CellEnter);
            }
        }
        /// <summary>
        /// The canvas gets 50 pixels per cell, so a 10×8 map gives 500×400. Spawn cells are
        /// collected in dictionary enumeration order into an array sized to the map's player count,
        /// and tanks are assigned to them in that order.
        /// </summary>
        private void placeTanks()
        {
            cnvMap.Width = 50 * m_Map.nWidth;
            cnvMap.Height = 50 * m_Map.nHeight;
            CellCoord[] ccPositions = new CellCoord[m_Map.nPlayers];
            int nPositionIndex = 0;
            foreach (CellCoord ccC in m_Map.MapCells.Keys)
            {
                if (m_Map.MapCells[ccC].cmMode == CellMode.SpawnTank)
                {
                    ccPositions[nPositionIndex++] = ccC;
                }
            }
            nPositionIndex = 0;
            foreach (CellCoord ccP in ccPositions)
            {
                // Example: 4 spawn cells and 3 tanks. The first three cells receive tanks and
                // become Occupied, and the fourth is reset to Free and emptied.
                if (nPositionIndex < m_ogtTanks.Length)
                {
                    m_ogtTanks[nPositionIndex].setMap(m_Map);
                    m_Map.MapCells[ccP].setObject(m_ogtTanks[nPositionIndex]);
                    m_ogtTanks[nPositionIndex++].ccPosition = ccP;
                    m_Map.MapCells[ccP].setMode(CellMode.Occupied);
                }
                else
                {
                    m_Map.MapCells[ccP].setMode(CellMode.Free);
                    m_Map.MapCells[ccP].delObject();
                }
            }
        }
        /// <summary>
        /// Shows each present tank's stats, with a fixed status string replacing health once the
        /// tank is destroyed. The third and fourth panels become visible only when those tanks
        /// exist.
        /// </summary>
        private void showInformation()
        {
            this.lbP1Cmd.Content = m_ogtTanks[0].strCommander;
            this.lbP1Attack.Content = m_ogtTanks[0].nAttack.ToString();
            this.lbP1Health.Content = m_ogtTanks[0].nHealth.ToString();
            this.lbP1Killed.Content = m_ogtTanks[0].nDestroyed.ToString();
            this.lbP1Tank.Content = m_ogtTanks[0].strTankName;
            this.lbP1Vel.Content = m_ogtTanks[0].nVelocity.ToString();
            if (!m_ogtTanks[0].bIsAlive)
                this.lbP1Health.Content = "Уничтожен";
            this.lbP2Cmd.Content = m_ogtTanks[1].strCommander;
            this.lbP2Attack.Content = m_ogtTanks[1].nAttack.ToString();
            this.lbP2Health.Content = m_ogtTanks[1].nHealth.ToString();
            this.lbP2Killed.Content = m_ogtTanks[1].nDestroyed.ToString();
            this.lbP2Tank.Content = m_ogtTanks[1].strTankName;
            this.lbP2Vel.Content = m_ogtTanks[1].nVelocity.ToString();
            if (!m_ogtTanks[1].bIsAlive)
                this.lbP2Health.Content = "Уничтожен";
            if (m_ogtTanks.Length >= 3)
            {
                this.lbP3Cmd.Content = m_ogtTanks[2].strCommander;
                this.lbP3Attack.Content = m_ogtTanks[2].nAttack.ToString();
                this.lbP3Health.Content = m_ogtTanks[2].nHealth.ToString();
                this.lbP3Killed.Content = m_ogtTanks[2].nDestroyed.ToString();
                this.lbP3Tank.Content = m_ogtTanks[2].strTankName;
                this.lbP3Vel.Content = m_ogtTanks[2].nVelocity.ToString();
                this.gridThirdPlayer.Visibility = System.Windows.Visibility.Visible;
                if (!m_ogtTanks[2].bIsAlive)
                    this.lbP3Health.Content = "Уничтожен";
            }
            if (m_ogtTanks.Length == 4)
            {
                this.lbP4Cmd.Content = m_ogtTanks[3].strCommander;
                this.lbP4Attack.Content = m_ogtTanks[3].nAttack.ToString();
                this.lbP4Health.Content = m_ogtTanks[3].nHealth.ToString();
                this.lbP4Killed.Content = m_ogtTanks[3].nDestroyed.ToString();
                this.lbP4Tank.Content = m_ogtTanks[3].strTankName;
                this.lbP4Vel.Content = m_ogtTanks[3].nVelocity.ToString();
                this.gridForthPlayer.Visibility = System.Windows.Visibility.Visible;
                if (!m_ogtTanks[3].bIsAlive)
                    this.lbP4Health.Content = "Уничтожен";
            }
        }
        private void startBattle()
        {
            tmTimer = new DispatcherTimer();
            tmTimer.Tick += new EventHandler(tmTimer_Tick);
            // The interval is TimeDelta milliseconds from the application settings. Setting
            // IsEnabled starts the ticks.
            tmTimer.Interval = new TimeSpan(0, 0, 0, 0, Properties.Settings.Default.TimeDelta);
            tmTimer.IsEnabled = true;
        }
        void tmTimer_Tick(object sender, EventArgs e)
        {
            // A fixed order means tank 0 acts first in every tick. A tank destroyed by an earlier
            // one skips its turn because Next checks bIsAlive.
            m_ogtTanks[0].Next();
            m_ogtTanks[1].Next();
            if (m_ogtTanks.Length >= 3)
                m_ogtTanks[2].Next();
            if (m_ogtTanks.Length == 4)
                m_ogtTanks[3].Next();
            
            this.m_Map.Repaint(true, true, true);
            // bNeedRefresh is raised by OnGameTank.attack, so the labels are rebuilt only on ticks
            // where an attack happened.
            if (m_Map.bNeedRefresh)
                this.showInformation();
            if (IsOneAlive())
                stopBattle();
        }
        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            // Tag records the state: 1 means windowed, so the click goes borderless and maximized
            // and sets 2. Any other value restores the bordered normal window and sets 1.
            if (Convert.ToInt32((sender as Button).Tag) == 1)
            {
                this.WindowStyle = System.Windows.WindowStyle.None;
                this.WindowState = System.Windows.WindowState.Maximized;
                (sender as Button).Tag = 2;
            }
            else
            {
                this.WindowStyle = System.Windows.WindowStyle.ThreeDBorderWindow;
                this.WindowState = System.Windows.WindowState.Normal;
                (sender as Button).Tag = 1;
            }
        }
        private void CellEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Image imgCell = sender as Image;
            // Each cell image's Tag must hold its CellCoord, or this cast fails.
            CellCoord ccTag = (CellCoord)imgCell.Tag;
            this.tbCellInfo.Text = string.Format("{0}::{1} {2}", ccTag.nX, ccTag.nY, m_Map.MapCells[ccTag].cmMode);
        }

        private void btnPause_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Toggles the timer, and the title shows the current state.
            if (tmTimer.IsEnabled)
            {
                this.tmTimer.IsEnabled = false;
                this.Title = "Битва приостановлена";
            }
            else
            {
                this.tmTimer.IsEnabled = true;
                this.Title = "Битва в разгаре";
            }
            
        }

        private void btnStart_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.startBattle();
            this.btnStart.IsEnabled = false;
            this.btnStop.IsEnabled = true;
            this.btnPause.IsEnabled = true;
            this.Title = "Битва в разгаре";
        }
        /// <summary>
        /// Counts living tanks among the slots that are present, and is true only when exactly one
        /// remains.
        /// </summary>
        private bool IsOneAlive()
        {
            int nTanksAlive = 0;
            if (m_ogtTanks[0].bIsAlive)
                ++nTanksAlive;
            if (m_ogtTanks[1].bIsAlive)
                ++nTanksAlive;
            if (m_ogtTanks.Length >= 3)
                if (m_ogtTanks[2].bIsAlive)
                    ++nTanksAlive;
            if (m_ogtTanks.Length == 4)
                if (m_ogtTanks[3].bIsAlive)
                    ++nTanksAlive;
            return nTanksAlive == 1;
        }
        /// <summary>
        /// Returns the lowest index of a living tank, or -1 when none is alive.
        /// </summary>
        private int getSurviver()
        {
            if (m_ogtTanks[0].bIsAlive)
                return 0;
            if (m_ogtTanks[1].bIsAlive)
                return 1;
            if (m_Map.nPlayers >= 3)
                if (m_ogtTanks[2].bIsAlive)
                    return 2;
            if (m_ogtTanks.Length == 4)
                if (m_ogtTanks[3].bIsAlive)
                    return 3;
            return -1;
        }
        private void stopBattle(bool bForce = false)
        {
            // Disabled first because MessageBox.Show runs a nested message loop, and ticks would
            // otherwise keep firing while the box is open.
            tmTimer.IsEnabled = false;
            if (!bForce)
            {
                int nWinner = getSurviver();
                string strWinStr = string.Format("Битва окончена!\nПобедил {0}\nУничтожил: {1}", m_ogtTanks[nWinner].strCommander, m_ogtTanks[nWinner].nDestroyed);
                MessageBox.Show(strWinStr);
                ResultList rl = new ResultList();
                // Every tank gets an entry keyed by its script file name: a win if it is still
                // alive, otherwise a defeat. The list is then saved.
                foreach (OnGameTank ogt in m_ogtTanks)
                {
                    if (ogt.bIsAlive)
                        rl.AddWin(ogt.getScriptName());
                    else
                        rl.AddDefeat(ogt.getScriptName());
                }
                rl.Save();
            }
            else
            {
                MessageBox.Show("Битва окончена!");
            }
            // Both the natural and the forced end close the window.
            this.Close();
        }

        private void btnStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            stopBattle(true);
        }
    }
}
