// Stand-in for the host shell (BelneLia.Visualisation.CommonShell), which is not rebuilt here:
// the screen base class, the navigator view, and ShellWindow, a plain window that does the
// shell's part (navigator pane, screens in tabs or tool windows).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Windows.Controls;
using Microsoft.Practices.Composite.Events;
using Unity;

namespace BelneLia.Visualisation.CommonShell
{
    public class ScreenContentControl : ContentControl
    {
        private double _zoom = 1.0;

        public ScreenContentControl()
        {
            ZoomEnabled = true;
            ZoomMinimum = 0.1;
            ZoomMaximum = 4.0;
            AllowDocking = true;
            AllowInDocumentHost = true;
        }

        /// <summary>
        /// Raised by the shell before it closes the screen; a handler may cancel.
        /// </summary>
        public event CancelEventHandler Closing;

        public string Header { get; set; }
        public bool ZoomEnabled { get; set; }
        public ICommand ZoomToFitCommand { get; set; }
        public IUnityContainer UnityContainer { get; set; }
        public ScreenSubject ScreenSubject { get; private set; }
        public bool AllowDocking { get; set; }
        public bool AllowInDocumentHost { get; set; }
        public double ZoomMinimum { get; set; }
        public double ZoomMaximum { get; set; }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                var oldValue = _zoom;
                _zoom = value;
                OnZoomChanged(oldValue, value);
            }
        }

        public virtual void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            UnityContainer = container;
            ScreenSubject = screenSubject;
        }

        /// <summary>
        /// True for a subject of the same type with equal values in each public property; a screen
        /// without a subject never matches.
        /// </summary>
        public virtual bool SatisfiesScreenRequirements(string screenFactoryKey, ScreenSubject screenSubject)
        {
            return ScreenSubject != null && screenSubject != null && screenSubject.GetType() == ScreenSubject.GetType()
                && ScreenSubject.GetType().GetProperties().All(p => Equals(p.GetValue(ScreenSubject), p.GetValue(screenSubject)));
        }

        public virtual bool CanReplaceScreen()
        {
            return true;
        }

        protected virtual void OnZoomChanged(double oldValue, double newValue)
        {
        }

        internal bool RaiseClosing()
        {
            var args = new CancelEventArgs();
            var handler = Closing;
            if (handler != null)
            {
                handler(this, args);
            }
            return !args.Cancel;
        }
    }

    /// <summary>
    /// A navigator pane: a tree of the view model's nodes; selecting a node shows its screen.
    /// </summary>
    public class TreeNavigatorView : UserControl
    {
        private SimpleTreeNavigatorViewModel _viewModel;

        public string Header { get; set; }
        public object LargeImage { get; set; }
        public object SmallImage { get; set; }
        public string Key { get; set; }
        public bool IsFavoritesAllowed { get; set; }

        public SimpleTreeNavigatorViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                var text = new FrameworkElementFactory(typeof(TextBlock));
                text.SetBinding(TextBlock.TextProperty, new Binding("Text"));
                var itemStyle = new Style(typeof(TreeViewItem));
                itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }));
                itemStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay }));
                Content = new TreeView
                {
                    ItemsSource = value.Children,
                    ItemContainerStyle = itemStyle,
                    ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding("Children"), VisualTree = text }
                };
            }
        }
    }

    public class ShellWindow : Window, ICommonShellViewRegistry, IScreenFactoryCatalog, IShellApplication, IShellMainWindow
    {
        private readonly IUnityContainer _container;
        private readonly TabControl _navigator = new TabControl { Width = 280 };
        private readonly TabControl _documents = new TabControl();
        private readonly List<ScreenContentControl> _screens = new List<ScreenContentControl>();

        public ShellWindow(IUnityContainer container, IEventAggregator eventAggregator)
        {
            _container = container;
            Title = "Shell";
            Width = 1200;
            Height = 800;
            var zoomToFit = new Button { Content = "Zoom to fit", HorizontalAlignment = HorizontalAlignment.Left };
            zoomToFit.Click += (sender, e) =>
            {
                var tab = _documents.SelectedItem as TabItem;
                var screen = tab == null ? null : tab.Content as ScreenContentControl;
                if (screen != null && screen.ZoomEnabled && screen.ZoomToFitCommand != null)
                {
                    screen.ZoomToFitCommand.Execute(null);
                }
            };
            var layout = new DockPanel();
            DockPanel.SetDock(zoomToFit, Dock.Top);
            DockPanel.SetDock(_navigator, Dock.Left);
            layout.Children.Add(zoomToFit);
            layout.Children.Add(_navigator);
            layout.Children.Add(_documents);
            Content = layout;
            eventAggregator.GetEvent<ShowScreenEvent>().Subscribe(ShowScreen);
        }

        public IShellMainWindow ActiveWindow
        {
            get { return this; }
        }

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            var view = (FrameworkElement)_container.Resolve(viewType);
            var navigatorView = view as TreeNavigatorView;
            _navigator.Items.Add(new TabItem { Header = navigatorView != null ? navigatorView.Header : viewType.Name, Content = view });
        }

        public ScreenContentControl FindScreen(Func<ScreenContentControl, bool> predicate)
        {
            return _screens.FirstOrDefault(predicate);
        }

        public void CloseScreen(ScreenContentControl screen)
        {
            var window = ToolWindow.GetToolWindow(screen);
            if (window != null)
            {
                // Its Closing handler detaches the screen, or cancels.
                window.Close();
                return;
            }
            var tab = _documents.Items.OfType<TabItem>().FirstOrDefault(t => t.Content == screen);
            if (tab != null && Detach(screen))
            {
                _documents.Items.Remove(tab);
            }
        }

        private void ShowScreen(ShowScreenEventArgs args)
        {
            if (args.ReuseExisting != null)
            {
                var existing = _screens.FirstOrDefault(s => s.SatisfiesScreenRequirements(args.ScreenFactoryKey, args.ScreenSubject));
                if (existing != null)
                {
                    var existingWindow = ToolWindow.GetToolWindow(existing);
                    if (existingWindow != null)
                    {
                        existingWindow.Activate();
                    }
                    else
                    {
                        _documents.SelectedItem = _documents.Items.OfType<TabItem>().FirstOrDefault(t => t.Content == existing);
                    }
                    return;
                }
            }

            var screen = _container.Resolve<ScreenContentControl>(args.ScreenFactoryKey);
            screen.InitializeScreen(_container, args.ScreenSubject == null ? null : args.ScreenSubject.Copy(), new ScreenState());
            _screens.Add(screen);
            if (screen.AllowDocking)
            {
                var close = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0) };
                close.Click += (sender, e) => CloseScreen(screen);
                var header = new StackPanel { Orientation = Orientation.Horizontal };
                header.Children.Add(new TextBlock { Text = screen.Header });
                header.Children.Add(close);
                _documents.SelectedIndex = _documents.Items.Add(new TabItem { Header = header, Content = screen });
            }
            else
            {
                var window = new ToolWindow { Title = screen.Header, Content = screen, Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                window.Closing += (sender, e) => e.Cancel = !Detach(screen);
                window.Show();
            }
        }

        /// <summary>
        /// Raises the screen's Closing; unless cancelled, forgets the screen and empties it, so
        /// its content (a shared unit diagram, say) can be shown by a later screen.
        /// </summary>
        private bool Detach(ScreenContentControl screen)
        {
            if (!screen.RaiseClosing())
            {
                return false;
            }
            _screens.Remove(screen);
            screen.Content = null;
            return true;
        }
    }
}
