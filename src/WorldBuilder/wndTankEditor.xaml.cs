/*
 * Edits one tank. The text boxes and spinners hold the name, description and stats, while m_tTank
 * holds the sprite and the last loaded or saved values. Opening replaces m_tTank with a freshly
 * loaded tank and fills the controls from it. Saving copies the controls back into m_tTank and
 * writes it under the name chosen in wndSaveTankAs, which then becomes m_strFileName.
 */
using System;
using System.Windows;
using Microsoft.Win32;

using Tanks;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndTankEditor.xaml
    /// </summary>
    public partial class wndTankEditor : Window
    {
        /// <summary>
        /// Save is refused while this tank's m_Sprite is null, so a picture must be chosen or a
        /// tank opened first.
        /// </summary>
        private Tank m_tTank = new Tank();
        private String m_strFileName;   // имя файла открытого танка, null для нового

        public wndTankEditor()
        {
            InitializeComponent();

            // Defaults for a new tank; opening a tank overwrites all five.
            udHealth.setValue(100);
            udAttack.setValue(20);
            udDefence.setValue(10);
            udAttackDist.setValue(3);
            udVelocity.setValue(1);
        }

        private void btnPicture_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.Title = "Картинка танка";
            dlgOpen.Filter = "Картинки PNG |*.png";

            if (dlgOpen.ShowDialog() == true)
            {
                m_tTank.m_Sprite = new Sprite(dlgOpen.FileName);
                imgTank.Source = m_tTank.m_Sprite.m_bmpImage;
            }
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            wndOpenTank wndOpen = new wndOpenTank();
            if (wndOpen.ShowDialog() != true)
                return;

            // Loading into a separate Tank leaves the current tank and file name untouched when
            // loadFromFile does not return 1.
            Tank tTank = new Tank();
            if (tTank.loadFromFile(Consts.strResTanksPath + wndOpen.m_strSelectedTank + ".tank") != 1)
            {
                MessageBox.Show("Не удалось открыть танк!");
                return;
            }

            m_tTank = tTank;
            m_strFileName = wndOpen.m_strSelectedTank;

            tbName.Text = m_tTank.m_strTankName;
            tbDescr.Text = m_tTank.m_strTankDescr;
            udHealth.setValue(m_tTank.m_nHealth);
            udAttack.setValue(m_tTank.m_nAttack);
            udDefence.setValue(m_tTank.m_nDefence);
            udAttackDist.setValue(m_tTank.m_nAttackDist);
            udVelocity.setValue(m_tTank.m_nVelocity);
            imgTank.Source = m_tTank.m_Sprite.m_bmpImage;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (m_tTank.m_Sprite == null)
            {
                MessageBox.Show("Выберите картинку танка, без неё танк не сохранить.");
                return;
            }

            // новый танк получает свободное имя, открытый - своё
            wndSaveTankAs wndSave = new wndSaveTankAs(m_strFileName);
            if (wndSave.ShowDialog() != true)
                return;

            // Controls are copied into the tank only after the name dialog is accepted, so
            // cancelling leaves m_tTank as it was.
            m_tTank.m_strTankName = tbName.Text;
            m_tTank.m_strTankDescr = tbDescr.Text;
            m_tTank.m_nHealth = udHealth.getValue();
            m_tTank.m_nAttack = udAttack.getValue();
            m_tTank.m_nDefence = udDefence.getValue();
            m_tTank.m_nAttackDist = udAttackDist.getValue();
            m_tTank.m_nVelocity = udVelocity.getValue();

            m_tTank.saveToFile(Consts.strResTanksPath + wndSave.m_strFileName + ".tank");
            // The saved name is passed to wndSaveTankAs on the next save.
            m_strFileName = wndSave.m_strFileName;
        }
    }
}
