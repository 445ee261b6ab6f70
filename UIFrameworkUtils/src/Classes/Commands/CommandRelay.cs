using System;

namespace UIFrameworkUtils.Classes.Commands
{
    /// <summary>
    /// ICommand that forwards Execute and CanExecute to delegates given at construction.
    /// </summary>
    internal class CommandRelay : System.Windows.Input.ICommand
    {
        private Action<object> m_actionExecute;

        private Func<object, bool> m_funcCanExecute;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_execute"></param>
        /// <param name="p_canExecute"></param>
        public CommandRelay(Action<object> p_execute, Func<object, bool> p_canExecute = null)
        {
            // A null execute delegate is not rejected here; Execute would then throw
            // NullReferenceException.
            m_actionExecute = p_execute;
            m_funcCanExecute = p_canExecute;
        }// end of constructor

        public bool CanExecute(object p_objParameter)
        {
            // With no predicate the command is always executable; otherwise the predicate decides
            // for each parameter.
            return m_funcCanExecute == null || m_funcCanExecute(p_objParameter) == true;
        }// end of method interface ICommand.CanExecute

        /// <summary>
        /// Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
        /// input and focus changes; that event holds handlers weakly, so subscribers must keep
        /// their own reference.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            /// <summary>
            /// ICommand.CanExecuteChanged beared in the CommandManager will throw an Event to subscribers when a user clicks on the button.
            /// </summary>
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }

            /// <summary>
            /// ICommand.CanExecuteChanged unsubscribe  in the CommandManager will throw an Event to subscribers when a user clicks on the button.
            /// </summary>
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object p_objParameter)
        {
            m_actionExecute(p_objParameter);
        }// end of method interface ICommand.Execute

    }// end of class CommandRelay
}// end of namespace
