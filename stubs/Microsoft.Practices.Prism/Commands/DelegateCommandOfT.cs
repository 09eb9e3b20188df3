// Stand-in for Prism 4's Microsoft.Practices.Prism.Commands.DelegateCommand<T>
// (no registry serves Prism 4 for net48); only the members W.Client calls.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command that runs an action with the command parameter cast to T; it can always execute.
    /// W.Client uses T = Window, string and TabControl (all reference types).
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }
            this.executeMethod = executeMethod;
        }

        /// <summary>
        /// Never raised: the command can always execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Runs the action with the parameter cast to T; a null parameter passes default(T).
        /// A parameter of another type throws InvalidCastException.
        /// </summary>
        public void Execute(object parameter)
        {
            executeMethod(parameter == null ? default(T) : (T)parameter);
        }
    }
}
