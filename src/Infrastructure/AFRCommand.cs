/*
 * Wraps an action as a WPF ICommand that always reports it can execute and discards
 * CanExecuteChanged handlers, so bound controls stay enabled.
 */
using System;
using System.Windows.Input;

namespace BelneLia.AFR.Infrastructure
{
    /// <summary>
    /// A command that runs an action with its parameter.
    /// </summary>
    public class AFRCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public AFRCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter that is not a T throws InvalidCastException.
            _execute((T)parameter);
        }
    }
}
