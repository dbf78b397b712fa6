using System.Windows;
using Application = System.Windows.Application;

namespace WorldBuilder
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
