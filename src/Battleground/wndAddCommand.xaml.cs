/*
 * Lets the user pick one command from a list read from the hints file and see its hint, returning
 * the choice through DialogResult and strSelectedCommand. On load each line of the file becomes a
 * CommandHint, and the command names go into the list box in the same order, so a list box index
 * also indexes m_lstHints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Battleground
{
    /// <summary>
    /// Interaction logic for wndAddCommand.xaml
    /// </summary>
    public partial class wndAddCommand : Window
    {
        private List<CommandHint> m_lstHints;

        public string strSelectedCommand
        {
            get
            {
                // Throws if nothing is selected; the Add button, the only way to a true result, is
                // enabled only while a selection exists.
                return lbCmdList.SelectedItem.ToString();
            }
        }

        public wndAddCommand()
        {
            InitializeComponent();
        }

        private void btnAdd_Click( object sender, RoutedEventArgs e )
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and hands the
            // value back to the caller.
            DialogResult = true;
        }

        private void btnCancel_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
        }

        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            m_lstHints = new List<CommandHint>();

            using ( StreamReader sr = new StreamReader( Tanks.Consts.strCmdHints ) )
            {
                string line = sr.ReadLine();

                while ( line != null )
                {
                    m_lstHints.Add( new CommandHint( line ) );
                    line = sr.ReadLine();
                }

                foreach ( CommandHint ch in m_lstHints )
                    lbCmdList.Items.Add( ch.m_strCommand );
            }

        }

        private void lbCmdList_SelectionChanged( object sender, System.Windows.Controls.SelectionChangedEventArgs e )
        {
            btnAdd.IsEnabled = lbCmdList.SelectedIndex != -1;

            if ( lbCmdList.SelectedIndex != -1 )
            {
                tbCmdDescr.Text = m_lstHints[ lbCmdList.SelectedIndex ].m_strCommandHint;
            }
        }
    }

    class CommandHint
    {
        public string m_strCommand;
        public string m_strCommandHint;

        public CommandHint( string strLine )
        {
            // Each line must contain a '#': the text before the first one is the command, the text
            // between the first and the second is the hint, and anything after a further '#' is
            // dropped.
            string[] parts = strLine.Split( '#' );

            m_strCommand = parts[ 0 ];
            m_strCommandHint = parts[ 1 ];
        }
    }
}
