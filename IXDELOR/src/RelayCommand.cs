/*
 * Wraps a delegate as an ICommand, so a binding's Execute passes its command parameter straight to
 * that delegate; the command is always enabled.
 */
using System;
using System.Windows.Input;

namespace IXDELOR
{
    /// <summary>
    /// Команда для привязки (Command="{Binding ...}"): выполняет переданное действие с параметром команды
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Handlers are not kept, since CanExecute never changes its answer.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
