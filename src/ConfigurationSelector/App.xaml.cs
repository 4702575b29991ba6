using System.Windows;

namespace Keysight.LORROVIK.ConfigurationSelector
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
