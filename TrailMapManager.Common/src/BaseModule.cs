/*
 * Wraps a WPF element together with a newly created view-logic object, which becomes that
 * element's DataContext, and exposes a Title that raises change notifications.
 */
using System;
using System.Windows;

namespace TrailMapManager.Common
{
    public class BaseModule : BaseViewLogic
    {
        private string _title;
        private FrameworkElement _content;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public FrameworkElement Content
        {
            get { return _content; }
            set
            {
                _content = value;
                NotifyPropertyChanged("Content");
            }
        }

        public BaseModule(FrameworkElement content, Type viewLogicType)
        {
            Content = content;
            // viewLogicType needs a public parameterless constructor, and content must not be
            // null.
            Content.DataContext = Activator.CreateInstance(viewLogicType);
            // IsBusy is copied once here and is not kept in sync afterwards; a type that does not
            // derive from BaseViewLogic makes the cast null, and this line then throws.
            IsBusy = (this.Content.DataContext as BaseViewLogic).IsBusy;
        }
    }
}
