/*
 * Edits tank scripts in a text box that starts from a skeleton of MAIN, ONDAMAGE and ONENEMY
 * functions. m_IsSaved is cleared by every text change and set again after a save, an open or a
 * new skeleton. m_strFileName holds the current path so that Save can write without a dialog. Open
 * and New offer to save unsaved edits first and stop if that save is cancelled. Check parses the
 * text with a throwaway Script and shows the first error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Windows.Forms;

namespace Battleground
{
    /// <summary>
    /// Interaction logic for wndScriptEditor.xaml
    /// </summary>
    public partial class wndScriptEditor : Window
    {
        public wndScriptEditor()
        {
            InitializeComponent();
            writeCodeStub();
        }

        //Функция, заполняющая область кода скелетом
        private void writeCodeStub()
        {
            string strCode = ("FUNC MAIN\n#Разместите здесь основной код поведения\n\nEND.\n\n");
            strCode+= ("FUNC ONDAMAGE\n#Разместите здесь код реакции на попадание\n\nEND.\n\n");
            strCode += ("FUNC ONENEMY\n#Разместите здесь код реакции на обнаружение врага\n\nEND.");
            tbScript.Text = strCode;
            // The flag is set after the Text assignment so the change event that assignment raises
            // does not leave a fresh skeleton marked unsaved.
            m_IsSaved = true;
        }

        //Правка текста пользователем
        private void tbScript_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_IsSaved = false;
        }

        //Готовность файла к работе с программой
        private bool m_IsSaved = true;

        //Текущее имя файла
        private string m_strFileName = null;

        //Кнопка сохранить
        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            // A null path means the text was never saved or opened, or New was just used, so the
            // user is asked for a path.
            if (m_strFileName == null)
            {
                // If the dialog is cancelled m_IsSaved stays false, which Open and New check to
                // abort.
                miSaveAs_Click(sender, e);
            }
            else
            {
                File.WriteAllText(m_strFileName, tbScript.Text);
                m_IsSaved = true;
            }
        }
        //Кнопка Сохранить как
        private void miSaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.Title = "Сохранить скрипт";
            dlgSave.Filter = "Файл скрипта |*.script";                      
            // Cancelling the dialog writes nothing and keeps both the old path and the unsaved
            // state.
            if (dlgSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                File.WriteAllText(dlgSave.FileName, tbScript.Text);
                m_strFileName = dlgSave.FileName;
                m_IsSaved = true;
            }
        }
        //Кнопка Открыть
        private void miOpen_Click(object sender, RoutedEventArgs e)
        {
            if (!m_IsSaved)
                switch (System.Windows.MessageBox.Show("Скрипт не сохранен. Сохранить?", "Подтверждение", MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.Yes:
                        // Choosing Yes saves before opening; if the save dialog is cancelled,
                        // nothing is opened and the edits stay.
                        miSave_Click(sender, e);
                        if (!m_IsSaved) return;
                        break;
                }
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.Title = "Открыть скрипт";
            dlgOpen.Filter = "Файл скрипта |*.script";

            if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbScript.Text = File.ReadAllText(dlgOpen.FileName);
                // As in writeCodeStub, these are set after loading the text so the loaded file
                // counts as saved.
                m_IsSaved = true;
                m_strFileName = dlgOpen.FileName;
            }
        }
        //Кнопка Создать
        private void miNew_Click(object sender, RoutedEventArgs e)
        {
            if (!m_IsSaved)
                switch (System.Windows.MessageBox.Show("Скрипт не сохранен. Сохранить?", "Подтверждение", MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.Yes:
                        miSave_Click(sender, e);
                        if (!m_IsSaved) return;
                        break;
                }
            writeCodeStub();
            // Clearing the path makes the next Save ask for a file instead of overwriting the one
            // opened before.
            m_strFileName = null;
        }
        //Команда проверки скрипта
        private void miCheck_Click(object sender, RoutedEventArgs e)
        {
            List<string> lst = new List<string>();
            Script scrCheck = new Script();
            try
            {
                // GetLineText keeps each line's line break, which loadFromText trims off before
                // parsing.
                for (int i = 0; i < tbScript.LineCount; i++) lst.Add(tbScript.GetLineText(i));
                // With noCheck false, structural errors are thrown, and the first one's message,
                // with its 1-based line number, is shown below.
                scrCheck.loadFromText(lst,false);
                System.Windows.MessageBox.Show("Ошибок не обнаружено!");

            }
            catch(Exception ex){
                System.Windows.MessageBox.Show(ex.Message,"Ошибка",MessageBoxButton.OK,MessageBoxImage.Hand);
            }
        }

        //Команда добавления новой команды в скрипт
        private void btnFastAddCmd_Click(object sender, RoutedEventArgs e)
        {
            wndAddCommand wndAddCmd = new wndAddCommand();
            // The caret offset is read before the modal dialog opens, and the command is inserted
            // at that offset afterwards.
            int nCaret = tbScript.SelectionStart;
            if (wndAddCmd.ShowDialog().Value)
            {
                // The chosen command is inserted as it is, with no line break added around it.
                tbScript.Text = tbScript.Text.Insert(nCaret, wndAddCmd.strSelectedCommand);
            }
        }
    }
}
