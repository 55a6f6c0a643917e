/*
 * Base for database items: it holds a data type that raises change notifications and a file name.
 * Close raises an event and then calls an overridable Dispose hook.
 */
using Commander.Core.Base.Helpers.Database;
using MvvmCross.ViewModels;
using System;

namespace Commander.Core.Database.Models.Items.Database {

    public class DatabaseBaseObject : MvxNotifyPropertyChanged {

        #region Properties

        private DataTypes _datatype;

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public DataTypes DataType {
            get {
                return _datatype;
            }
            set {
                _datatype = value;
                RaisePropertyChanged(() => DataType);
            }
        }

        #endregion Properties

        #region Fields

        public string FileName {
            get; set;
        }

        #endregion Fields

        #region Events

        public event CloseEvent OnClose;

        public delegate void CloseEvent(object sender, EventArgs e);

        #endregion Events

        #region Methoden

        internal void Close() {
            // Raises OnClose only when someone has subscribed; the sender is passed with null event
            // arguments.
            OnClose?.Invoke(this, null);
            // Dispose runs after the subscribers have been notified, so handlers see the object
            // before any subclass cleanup.
            Dispose();
        }

        public virtual void Dispose() { }

        #endregion Methoden
    }
}
