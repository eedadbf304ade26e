// Stand-in for the host shell (BelneLia.Visualisation.CommonShell), which is not rebuilt here:
// the plain types the module uses, and the navigator tree with no WPF type in it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Practices.Composite.Events;

namespace BelneLia.Visualisation.CommonShell
{
    public static class CommonShellRegions
    {
        public const string NavigatorRegion = "NavigatorRegion";
    }

    public interface ICommonShellViewRegistry
    {
        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public interface IScreenFactoryCatalog
    {
    }

    public interface IShellApplication
    {
        IShellMainWindow ActiveWindow { get; }
    }

    public interface IShellMainWindow
    {
        void CloseScreen(ScreenContentControl screen);
        ScreenContentControl FindScreen(Func<ScreenContentControl, bool> predicate);
    }

    public class ScreenSubject
    {
        /// <summary>
        /// A shallow copy: the shell hands each screen its own copy of the requested subject.
        /// </summary>
        internal ScreenSubject Copy()
        {
            return (ScreenSubject)MemberwiseClone();
        }
    }

    public class ScreenState
    {
    }

    public enum ScreenLocation
    {
        Docked,
        CenterScreen,
        Active
    }

    public enum ShowScreenReuseOptions
    {
        ActivateExistingScreen,
        ReuseExistingScreen
    }

    public class ShowScreenOptions
    {
        public ShowScreenReuseOptions? ReuseExisting { get; set; }
    }

    public class ShowScreenEventArgs
    {
        public ShowScreenReuseOptions? ReuseExisting { get; set; }
        public ScreenLocation InitialLocation { get; set; }
        public string ScreenFactoryKey { get; set; }
        public ScreenSubject ScreenSubject { get; set; }
    }

    public class ShowScreenEvent : CompositeEvent<ShowScreenEventArgs>
    {
    }

    public abstract class NotifyingObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Child nodes of a tree node or of a navigator; each node added gets the owner as its Owner.
    /// </summary>
    public class NavigatorTreeNodeCollection : ObservableCollection<SimpleNavigatorTreeNode>
    {
        private readonly object _owner;

        public NavigatorTreeNodeCollection(object owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, SimpleNavigatorTreeNode item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, SimpleNavigatorTreeNode item)
        {
            item.Owner = _owner;
            base.SetItem(index, item);
        }
    }

    public class SimpleNavigatorTreeNode : NotifyingObject
    {
        private string _text;
        private object _image;
        private bool _isExpanded;
        private bool _isSelected;

        public SimpleNavigatorTreeNode()
        {
            Children = new NavigatorTreeNodeCollection(this);
        }

        public NavigatorTreeNodeCollection Children { get; private set; }
        public object Owner { get; internal set; }
        public IEventAggregator EventAggregator { get; set; }
        public string ScreenFactoryKey { get; set; }
        public ScreenSubject ScreenSubject { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged("Text"); }
        }

        public object Image
        {
            get { return _image; }
            set { _image = value; OnPropertyChanged("Image"); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }
                _isExpanded = value;
                OnIsExpandedChanged();
                OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Selecting a node (a click in the tree) shows its screen.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                SetSelectedWithoutSideEffects(value);
                if (value)
                {
                    ExecuteShowScreen();
                }
            }
        }

        public void SetSelectedWithoutSideEffects(bool isSelected)
        {
            _isSelected = isSelected;
            OnPropertyChanged("IsSelected");
        }

        public void ExecuteShowScreen()
        {
            InternalExecuteShowScreen(null);
        }

        protected virtual void OnIsExpandedChanged()
        {
        }

        protected virtual void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            if (ScreenFactoryKey == null || EventAggregator == null)
            {
                return;
            }
            EventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
            {
                ReuseExisting = options == null ? null : options.ReuseExisting,
                InitialLocation = ScreenLocation.Active,
                ScreenFactoryKey = ScreenFactoryKey,
                ScreenSubject = ScreenSubject
            });
        }

        public virtual bool CanShowScreenInNewTab()
        {
            return true;
        }
    }

    public class SimpleTreeNavigatorViewModel : NotifyingObject
    {
        private string _selectedFilter;

        public SimpleTreeNavigatorViewModel()
        {
            Children = new NavigatorTreeNodeCollection(this);
            FilterOptions = new ObservableCollection<string>();
        }

        public NavigatorTreeNodeCollection Children { get; private set; }
        public ObservableCollection<string> FilterOptions { get; private set; }
        public bool IsFilterVisible { get; set; }

        public string SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                if (_selectedFilter == value)
                {
                    return;
                }
                var oldValue = _selectedFilter;
                _selectedFilter = value;
                OnSelectedFilterChanged(oldValue, value);
            }
        }

        protected virtual void OnSelectedFilterChanged(string oldValue, string newValue)
        {
            OnPropertyChanged("SelectedFilter");
        }
    }
}
