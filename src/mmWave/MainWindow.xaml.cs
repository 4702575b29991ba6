/*
 * Builds the main window around a MainViewModel that receives this window. It binds that view
 * model as the DataContext and exposes the configuration list's selection for the view model to
 * read when a configuration is applied.
 */
using System.Windows;
using Keysight.Ccl.Wsl.UI;
using Keysight.LORROVIK.CommFabric.Transport;

namespace Keysight.LORROVIK.mmWave
{
    using System.ComponentModel;
    using System.Windows.Controls;
    using Application = System.Windows.Application;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WslMainWindow
    {
        readonly MainViewModel mViewModel;

        public MainWindow()
        {
            // Created before InitializeComponent, so the view model's ping loop runs before any
            // control exists. The view model reads SelectedFolderIndex only later, on button
            // clicks.
            mViewModel = new MainViewModel(this);

            UXManager.Initialize();

            InitializeComponent();

            DataContext = mViewModel;

            mViewModel.PropertyChanged += PropChangeHandler;

            SelectedFolderIndex = 0;
        }

        public int SelectedFolderIndex
        {
            get { return ConfigurationList.SelectedIndex; }
            private set { ConfigurationList.SelectedIndex = value; }
        }

        void PropChangeHandler(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
