/*
 * Screen that hosts the flow diagram. Initialization saves pending unit edits, builds an
 * AFRFlowDiagram and stores it and its inner AddFlow control in static helper fields. It then
 * loads the main diagram and wires up events, the grid-line binding and the view models. Zoom is
 * kept in step both ways: the screen's Zoom property is pushed to the diagram, and fit-to-window
 * copies the diagram's zoom back. A subject that names a tank or pipe makes the screen post a
 * request to open the matching window screen.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Controls;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Interfaces;
using BelneLia.AFR.Resources.Localization;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Unity;

#endregion

namespace BelneLia.AFR.Modules.Navigation.Screens
{
    public class AFRFlowScreen : ScreenContentControl
    {
        #region Properties

        public static string FactoryKey  {get { return AFRScreenFactoryKeys.AFRFlowScreenFactory; }}

        #endregion

        #region Methods

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            // Resets the shared placement mode so no element type stays armed when the diagram
            // opens.
            AddFlowHelper.ElementPlacementMode = AddFlowHelper.ElementType.None;
            ZoomToFitCommand = new AFRCommand<object>(ExecuteZoomToFitCommand);
            // Pending unit edits are saved only when a unit case is loaded, and before the
            // flowsheet diagram is loaded below.
            if(UnitElementsHelper.cCase != null)
            {
                UnitElementsHelper.SaveChanges();
            }
            UnityContainer = container;
            Header = BelneLia.AFR.Resources.Localization.Navigation.tab_FlowDiagram;
            Content = new AFRFlowDiagram();
            // From here on the static helpers point at this screen's diagram; the width and height
            // read just below come from the AddFlow field set here.
            AddFlowHelper.FlowDiagram = (AFRFlowDiagram)Content;
            FlowDiagramHelper.AddFlow = ((AFRFlowDiagram)Content).MainFlowDiagram;
            // The control has not been laid out yet, so in WPF ActualWidth and ActualHeight are
            // normally still 0 at this point.
            CurrentWidth = FlowDiagramHelper.AddFlow.ActualWidth;
            CurrentHeight = FlowDiagramHelper.AddFlow.ActualHeight;

            BaseShared.LoadFidMainDiagram();
            // May post a request to open a tank or pipe window screen; the request runs later on
            // the dispatcher, not inside this call.
            ShowScreen(screenSubject);

            base.InitializeScreen(container, screenSubject, screenState);
            Closing += AFRFlowScreen_Closing;
            Loaded += AFRFlowScreen_Loaded;

            // FILE_OPENED acts as a one-shot flag: after a file open, the unit diagram is fetched
            // once, and clearing the flag stops later flow screens from fetching it again.
            if (AddFlowHelper.FILE_OPENED)
            {
                AddFlowHelper.GetUnitDiagram(true);
            }
            AddFlowHelper.FILE_OPENED = false;

            // When a document resolves, AddFlow's grid drawing is bound two-way to its
            // ShowGridLines, so a change on either side updates the other.
            var doc = container.Resolve<IAFRDocument>();
            if(doc != null)
            {
                ((AFRFlowDiagram)(Content)).MainFlowDiagram.SetBinding(Lassalle.WPF.Flow.AddFlow.GridDrawProperty, new Binding { Path = new PropertyPath("ShowGridLines"), Mode = BindingMode.TwoWay, Source = doc });
            }
            AddFlowHelper.InitializeAddFlowVMs(AddFlowHelper.AddFlowVMType.Flowsheet);

            //Clear validation results if needed.
            if (AddFlowValidationHelper.RUN_CLEAR_VALIDATION)
            {
                AddFlowValidationHelper.ClearValidation();
                // The flag is reset after use so that one request clears the validation results
                // once.
                AddFlowValidationHelper.RUN_CLEAR_VALIDATION = false;
            }
        }

        private void AFRFlowScreen_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes at once because WPF can raise Loaded again when the screen is re-shown,
            // and the fit should run only the first time.
            Loaded -= AFRFlowScreen_Loaded;
            var flowDiagram = Content as AFRFlowDiagram;
            if (flowDiagram != null && flowDiagram.MainFlowDiagram != null)
            {
                // Fits the diagram with 1.0 as the argument, keeps the helper's result in
                // ProcessedZoomToFitOnLoaded and copies the diagram's new zoom into Zoom.
                ProcessedZoomToFitOnLoaded = AddFlowHelper.ZoomToFit(flowDiagram.MainFlowDiagram, 1.0);
                Zoom = flowDiagram.MainFlowDiagram.Zoom;
            }
        }

        private void AFRFlowScreen_Closing(object sender, CancelEventArgs e)
        {
            // During review the close is cancelled and the handler stays attached, so every later
            // close attempt is checked again.
            if (!AddFlowHelper.NotInReviewMode)
            {
                System.Windows.MessageBox.Show(BelneLia.AFR.Resources.Localization.Navigation.msg_InReview, AFRVersionInfo.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                e.Cancel = true;
                return;
            }
            // Detached only once the close goes ahead. The flowsheet and unit changes are then
            // saved, each only if its case is loaded.
            Closing -= AFRFlowScreen_Closing;
            if (BaseShared.cCase != null)
            {
                //Save existing flowsheet here.
                BaseShared.SaveChanges();
            }
            if (UnitElementsHelper.cCase != null)
            {
                UnitElementsHelper.SaveChanges();
            }
        }

        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // A standard wheel notch has Delta 120, which gives a step of 0.1. A step that
                // would pass ZoomMaximum or ZoomMinimum is dropped whole, not clamped: at Zoom
                // 1.95 with a maximum of 2.0, Zoom stays at 1.95. Without Control held the wheel
                // does not zoom.
                var newZoom = e.Delta / 1200.0;
                if (newZoom > 0 && Zoom + newZoom <= ZoomMaximum)
                {
                    Zoom += newZoom;
                }
                else if (newZoom < 0 && Zoom + newZoom >= ZoomMinimum)
                {
                    Zoom += newZoom;
                }
                //If newZoom == 0, there is no need to change Zoom
            }
        }

        /// <summary>
        /// Every change of the screen's Zoom is pushed to the AddFlow control. The fit paths set
        /// Zoom from the control's own value, which sends that same value back.
        /// </summary>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            var flowDiagram = Content as AFRFlowDiagram;
            if (flowDiagram != null && flowDiagram.MainFlowDiagram != null)
            {
                flowDiagram.MainFlowDiagram.Zoom = newValue;
            }
        }

        private void ExecuteZoomToFitCommand(object arg)
        {
            var flowDiagram = Content as AFRFlowDiagram;
            if (flowDiagram != null && flowDiagram.MainFlowDiagram != null)
            {
                // The command argument is cast to double?, so it must be a double or null; any
                // other type throws InvalidCastException.
                AddFlowHelper.ZoomToFit(flowDiagram.MainFlowDiagram, (double?)arg);
                Zoom = flowDiagram.MainFlowDiagram.Zoom;
            }
        }

        public override bool SatisfiesScreenRequirements(string screenFactoryKey, ScreenSubject screenSubject)
        {
            // ShowScreen runs for the incoming subject even when the key does not match, so a
            // requirement check with a tank or pipe subject can post a window-screen request.
            ShowScreen(screenSubject);
            return screenFactoryKey == AFRFlowScreen.FactoryKey;
        }
        private double CurrentWidth;
        private double CurrentHeight;
        /// <summary>
        /// Set on the first Loaded from the result of ZoomToFit.
        /// </summary>
        public bool ProcessedZoomToFitOnLoaded;

        private void ShowScreen(ScreenSubject screenSubject)
        {
            var flowSubject = screenSubject as AFRFlowScreenSubject;
            if(flowSubject != null)
            {
                long? windowID = null;
                AFRWindowType? windowType = null;
                // The tank ID wins when both IDs are set; a subject with neither ID opens nothing.
                if (flowSubject.TankID != null)
                {
                    windowType = AFRWindowType.TankRun;
                    windowID = flowSubject.TankID;
                }
                else if (flowSubject.PipeID != null)
                {
                    windowType = AFRWindowType.PipeRun;
                    windowID = flowSubject.PipeID;
                }

                if (windowID != null)
                {
                    if (!AddFlowHelper.NotInReviewMode)
                    {
                        System.Windows.MessageBox.Show(BelneLia.AFR.Resources.Localization.Navigation.msg_InReview, AFRVersionInfo.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        return;
                    }
                    // The request is posted to the dispatcher rather than published at once, so it
                    // runs after the current initialization or requirement check has returned.
                    // windowID and windowType are both set on this path, so windowType.Value
                    // cannot fail.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
                        {
                            ReuseExisting = ShowScreenReuseOptions.ActivateExistingScreen,
                            InitialLocation = ScreenLocation.Docked,
                            ScreenFactoryKey = AFRScreenFactoryKeys.AFRWindowScreenFactory,
                            ScreenSubject = new AFRWindowScreenSubject { datObjID = windowID, WindowType = windowType.Value },
                        });
                    }));
                }
            }
        }

        /// <summary>
        /// Disallow downcast of CompositeScreen to AFRFlowScreen when opening additional screens
        /// </summary>
        /// <returns></returns>
        public override bool CanReplaceScreen()
        {
            return false;
        }
       
        #endregion
    }
}
