// Stand-in for the maker's UI library (not served): the program's main window derives from this
// plain Window, and UXManager.Initialize does nothing.
using System.Windows;

namespace Keysight.Ccl.Wsl.UI
{
    public class WslMainWindow : Window
    {
    }

    public static class UXManager
    {
        public static void Initialize()
        {
        }
    }
}
