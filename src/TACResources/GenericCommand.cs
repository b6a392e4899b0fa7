using System;
using System.Windows.Input;

namespace TACResources
{
    /// <summary>
    /// Command that runs an action and ignores its parameter; it can always execute.
    /// </summary>
    public class GenericCommand : GenericCommand<object>
    {
        #region Constructor

        /// <summary>
        /// Generic Command
        /// </summary>
        public GenericCommand(Action action) : base((object param) => { action(); })
        {
        }

        #endregion
    }

    /// <summary>
    /// Command that runs an action with its parameter as T; it can always execute.
    /// </summary>
    public class GenericCommand<T> : ICommand
    {
        #region Private Fields

        /// <summary>
        /// Action run by Execute
        /// </summary>
        private readonly Action<T> _action;

        #endregion

        #region Events

        /// <summary>
        /// Can Execute Changed; never raised, since CanExecute is always true
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Generic Command
        /// </summary>
        public GenericCommand(Action<T> action)
        {
            this._action = action;
        }

        #endregion

        #region Public Methods/Functions

        /// <summary>
        /// Can Execute
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Execute with the parameter as T
        /// </summary>
        public void Execute(object parameter)
        {
            this._action((T)parameter);
        }

        #endregion
    }
}
