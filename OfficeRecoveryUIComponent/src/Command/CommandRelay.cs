/*
 * Wraps a pair of delegates as a WPF ICommand: Execute passes its parameter to the action,
 * CanExecute passes it to the optional predicate, and CommandManager raises the change notices.
 */
using System;
using System.Windows.Input;

namespace OfficeRecoveryUIComponent.Command
{
    class CommandRelay : ICommand
    {
        #region memeber variables
        private Action<object> m_actionExecute;
        private Func<object, bool> m_funcCanExecute;
        #endregion memeber variables

        #region constructor
        /// <summary>
        /// When p_canExecute is omitted, CanExecute returns true for every parameter; p_execute
        /// runs on each Execute.
        /// </summary>
        public CommandRelay(Action<object> p_execute, Func<object, bool> p_canExecute = null)
        {
            this.m_actionExecute = p_execute;
            this.m_funcCanExecute = p_canExecute;
        }
        #endregion constructor

        #region Methods
        public bool CanExecute(object p_objParameter)
        {
            if (m_funcCanExecute == null)
            {
                return true;
            }
            else
            {
                return m_funcCanExecute(p_objParameter);
            }
        }

        /// <summary>
        /// Handlers attach to CommandManager.RequerySuggested, so WPF asks CanExecute again on its
        /// own input events, not on any call from this class.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object p_objParameter)
        {
            m_actionExecute(p_objParameter);
        }
        #endregion Methods
    }
}
