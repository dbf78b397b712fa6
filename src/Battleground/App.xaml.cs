/*
 * Handles exceptions left uncaught on the WPF dispatcher thread: it appends a banner, the message,
 * source and stack trace to a log file, then shows a generic message box.
 */
using System;
using System.Windows;

namespace Battleground
{
    public partial class App : Application 
    {
        void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string strError = "###############" + System.Environment.NewLine;
            strError += "###################" + System.Environment.NewLine;
            strError += e.Exception.Message;
            strError += e.Exception.Source + System.Environment.NewLine;
            strError += e.Exception.StackTrace + System.Environment.NewLine + System.Environment.NewLine;
            // The relative path resolves against the process working directory, and appending
            // keeps earlier reports.
            System.IO.File.AppendAllText("errlog_battle.txt", strError);
            MessageBox.Show("Произошло что-то страшное");
        }
    }
}
