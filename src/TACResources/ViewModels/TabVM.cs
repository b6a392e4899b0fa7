using System;
using System.ComponentModel;
using System.Windows;

namespace TACResources.ViewModels
{
    /// <summary>
    /// Base of a tab's view model: its name, whether it is active, its view, and its disposal.
    /// </summary>
    public abstract class TabVM : INotifyPropertyChanged, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Is Active
        /// </summary>
        private bool _isActive = false;

        /// <summary>
        /// The view, created on first use
        /// </summary>
        private FrameworkElement _view = null;

        /// <summary>
        /// Set once OnDispose has run
        /// </summary>
        private bool _disposed = false;

        #endregion

        #region Events

        /// <summary>
        /// Property Changed Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Tab Name
        /// </summary>
        public string TabName { get; private set; }

        /// <summary>
        /// Is Active; a change raises PropertyChanged and calls OnIsActiveChanged
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this._isActive;
            }
            set
            {
                if (this._isActive != value)
                {
                    this._isActive = value;
                    OnPropertyChanged("IsActive");
                    OnIsActiveChanged();
                }
            }
        }

        /// <summary>
        /// The tab's view, created once, whose bindings read this tab
        /// </summary>
        public FrameworkElement View
        {
            get
            {
                if (this._view == null)
                {
                    this._view = CreateNewView();
                    this._view.DataContext = this;
                }
                return this._view;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Tab View Model
        /// </summary>
        protected TabVM(string tabName)
        {
            this.TabName = tabName;
        }

        #endregion

        #region Public Methods/Functions

        /// <summary>
        /// Dispose; OnDispose runs once
        /// </summary>
        public void Dispose()
        {
            if (this._disposed == false)
            {
                this._disposed = true;
                OnDispose();
            }
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// Raise PropertyChanged
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called after IsActive changed
        /// </summary>
        protected virtual void OnIsActiveChanged()
        {
        }

        /// <summary>
        /// Called once by Dispose
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Override to create new instance of the view
        /// </summary>
        protected abstract FrameworkElement CreateNewView();

        #endregion
    }
}
