using System.Windows;
using System.IO;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for wndSaveTank.xaml
    /// </summary>
    public partial class wndSaveTank : Window
    {
        //Свойство для имени сохраняемого файла
        public string m_strSelectedName {
            get { return tbFileName.Text; }
        }

        public wndSaveTank()
        {
            InitializeComponent();
        }

        //Обработчик события кнопки "Сохранить"
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //Проверяем имя файла на пустоту
            if (tbFileName.Text.Length == 0) 
                return;

            //Проверяем, не существует ли уже более такого танка
            if (File.Exists(Tanks.Consts.strResTanksPath + tbFileName.Text + ".tank"))
            {
                // This prompt appears only when a .tank file with this name already exists in the
                // tanks folder. Answering No keeps the dialog open so the name can be changed.
                MessageBoxResult msgRes = MessageBox.Show("Такой танк уже сучещствует. Перезаписать?",
                                                          "Подтверждение",
                                                          MessageBoxButton.YesNo,
                                                          MessageBoxImage.Question);

                if (msgRes == MessageBoxResult.No) return;
            }

            // Setting DialogResult closes the window, and ShowDialog returns true.
            DialogResult = true;
        }

        //Обработчик события кнопки "Отмена"
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
