using System;
using System.Windows.Input;

namespace Keysight.LORROVIK.mmWave
{
    /// <summary>
    /// Command for the view model's buttons: Execute runs the action, CanExecute answers the flag
    /// given at construction.
    /// </summary>
    public class CommandHandler : ICommand
    {
        private readonly Action mAction;
        private readonly bool mCanExecute;

        public CommandHandler(Action action, bool canExecute)
        {
            mAction = action;
            mCanExecute = canExecute;
        }

        // The flag never changes, so there is nothing to notify.
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return mCanExecute;
        }

        public void Execute(object parameter)
        {
            mAction();
        }
    }
}
