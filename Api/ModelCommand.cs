using System;
using System.Windows.Input;

namespace Api
{
    /// <summary>
    /// Represents the command model.
    /// </summary>
    public class ModelCommand : ICommand
    {
        private Action<object> _executeAction;
        private Func<object, bool> _canExecute;

        /// <summary>
        /// Initializes a new instance of ModelCommand.
        /// </summary>
        /// <param name="executeAction">The execute action.</param>
        /// <param name="canExecute">The can execute.</param>
        public ModelCommand(Action<object> executeAction, Func<object, bool> canExecute)
        {
            this._executeAction = executeAction;
            this._canExecute = canExecute;
        }

        /// <summary>
        /// Determines whether it can execute.
        /// </summary>
        /// <param name="parameter">Parameter to execute .</param>
        /// <returns>Return false or true.</returns>
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command is always executable.
            return this._canExecute == null || this._canExecute(parameter);
        }

        /// <summary>
        /// Occurs when the CanExecute value changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // There is no event of its own. Subscriptions go to WPF's CommandManager, so
                // CanExecute is re-queried whenever WPF suggests a requery, never on a call from
                // this class.
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">The parameter to execute .</param>
        public void Execute(object parameter)
        {
            // Assumes a non-null action. With a null one this throws, whatever CanExecute
            // returned.
            this._executeAction(parameter);
        }
    }
}
