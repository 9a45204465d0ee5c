/*
 * Base for view logics that WPF binds to: it raises PropertyChanged by name so bound views
 * refresh, keeps an IsBusy flag that notifies on every set, and posts work to the application's UI
 * dispatcher for callers on other threads.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace TrailMapManager.Common
{
    public class BaseViewLogic : INotifyPropertyChanged
    {
        private bool _isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                NotifyPropertyChanged("IsBusy");
            }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void InvokeOnMainThread(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
