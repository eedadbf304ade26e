/*
 * Hosts one AFR tool window inside the shell: InitializeScreen reads an AFRWindowScreenSubject and
 * picks the window content by its WindowType. Where the window shows a database object, it looks
 * that object up by datObjID (and datUnitID where needed) to get a header and an add-flow view
 * model. If the object is missing, the screen is scheduled to close; otherwise the Loaded and
 * Closing handlers are wired and base initialization runs. The container stored in UnityContainer
 * during initialization is reused later by those handlers. On first load the hosting tool window
 * is sized from the content's minimum size and a tree-focus event is published. On closing, the
 * content and most view models are disposed, and for unit windows the matching unit screen is
 * updated.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Events;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Infrastructure.Windows;
using BelneLia.AFR.Interfaces;
using BelneLia.Visualisation.CommonShell;
using Titan.Dal.Models;
using Infragistics.Windows.Controls;
using Microsoft.Practices.Composite.Events;
using Unity;
using Localization = BelneLia.AFR.Resources.Localization;


namespace BelneLia.AFR.Modules.Navigation.Screens
{
	/// <summary>
	/// Window screen for AFR UI
	/// </summary>
    public class AFRWindowScreen : ScreenContentControl
    {
		/// <summary>
		/// Window screen factory key
		/// </summary>
		public static string FactoryKey
        {
            get { return AFRScreenFactoryKeys.AFRWindowScreenFactory; }
        }

        /// <summary>
        /// Performs custom initializations after the screen is created through factory class
        /// </summary>
        /// <param name="container">Unity container</param>
        /// <param name="screenSubject">Screen subject passed to the factory when the screen was created</param>
        /// <param name="screenState">Screen state to initialize the screen into</param>
        /// <remarks>
        /// This method be called before the screen is displayed
        /// </remarks>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
			//Get the screen subject and set the content based on the subject
			var windowSubject = screenSubject as AFRWindowScreenSubject;

			// Any other subject type leaves the screen uninitialised: no content, no handlers, and
			// base.InitializeScreen is not called.
			if (windowSubject == null)
                return;

            ZoomEnabled = false;

            // Kept so NotifyUnitScreenThisClosed and AFRWindowScreen_Loaded can resolve shell
            // services after initialization has finished.
            UnityContainer = container;

            container.Resolve<IShellMainWindow>();
            // The document is only handed on as DataContext, and only for the SimulationMonitor
            // and RunParameters windows.
            var afrDocument = container.Resolve<IAFRDocument>();

			//Common logic
			datUnit unit = null;
            // The owning unit is loaded from datUnitID up front because the RateMultipler and
            // LinkRun lookups need it; UnitRun replaces it with its own lookup.
            if (windowSubject.datUnitID != null)
            {
                unit = DatabaseHelper.GetUnitByID(windowSubject.datUnitID.Value);
            }
            
			
            // Set by each object-backed case when its database lookup returns null; it decides
            // below whether the screen is closed or fully initialized.
            var tryToLoadObjectFailed = false;
            switch (windowSubject.WindowType)
            {
                case AFRWindowType.OverrideCapacity:
                    Content = new AFROverrideCapacityWindow();
                    Header = Localization.Navigation.lbl_OverrideCapacities;
                    break;
                case AFRWindowType.RateMultipler:
                    var rr = DatabaseHelper.GetRRFromRRID(unit, windowSubject.datObjID.Value);
                    if(rr == null)
                        tryToLoadObjectFailed = true;
                    else
                    {
                        Content = new AFRRateMultiplierWindow();
                        // Rate-multiplier, component and link view models are requested with both
                        // the object and unit IDs; tank, unit and pipe ones with the object ID
                        // only.
                        var vm = AddFlowHelper.GetAddFlowVM(AddFlowHelper.AddFlowVMType.RateMultiplier, windowSubject.WindowType, windowSubject.datObjID.Value, windowSubject.datUnitID.Value);
                        // Here and in the matching checks below, a null view model returns at
                        // once: the content stays without DataContext or header, and the handlers
                        // and base initialization below are skipped.
                        if (vm == null)
                            return;
                        ((AFRRateMultiplierWindow)Content).DataContext = vm;
                        Header = rr.RRName;
                    }
                    break;
                case AFRWindowType.SimulationControl:
                    Content = new AFRSimulationControlWindow();
                    Header = Localization.Navigation.lbl_SimulationControl;
                    break;
                case AFRWindowType.SimulationMonitor:
                    Content = new AFRSimulationMonitorWindow();
                    Header = Localization.Navigation.lbl_SimulationMonitor;
                    if (afrDocument != null && Content is AFRSimulationMonitorWindow)
                    {
                        ((AFRSimulationMonitorWindow) Content).DataContext = afrDocument;
                    }
                    break;
                case AFRWindowType.TankRun:
                    var tank = DatabaseHelper.GetTankByID(windowSubject.datObjID.Value);
                    if (tank == null)
                        tryToLoadObjectFailed = true;
                    else
                    {
                        Content = new AFRTankWindow();
                        var vm = AddFlowHelper.GetAddFlowVM(AddFlowHelper.AddFlowVMType.Default, windowSubject.WindowType, windowSubject.datObjID.Value);
                        if (vm == null)
                            return;
                        ((AFRTankWindow)Content).DataContext = vm;
                        Header = tank.TankName;
                    }
                    
                    break;
                case AFRWindowType.UnitRun:
                    // For unit windows datObjID is itself a unit ID, so the unit loaded from
                    // datUnitID above is replaced.
                    unit = DatabaseHelper.GetUnitByID(windowSubject.datObjID.Value);
                    if (unit == null)
                        tryToLoadObjectFailed = true;
                    else
                    {
                        Content = new AFRUnitWindow();
                        var vm = AddFlowHelper.GetAddFlowVM(AddFlowHelper.AddFlowVMType.Default, windowSubject.WindowType, windowSubject.datObjID.Value);
                        if (vm == null)
                            return;
                        ((AFRUnitWindow)Content).DataContext = vm;
                        Header = unit.UnitName;
                    }
                   
                    break;
                case AFRWindowType.ComponentRun:
                    var component = DatabaseHelper.GetComponentByID(windowSubject.datObjID.Value);
                    if (component == null)
                        tryToLoadObjectFailed = true;
                    else
                    {
                        Content = new ComponentWindow();
                        var vm = AddFlowHelper.GetAddFlowVM(AddFlowHelper.AddFlowVMType.RateMultiplier, windowSubject.WindowType, windowSubject.datObjID.Value, windowSubject.datUnitID.Value);
                        if (vm == null)
                            return;
                        ((ComponentWindow)Content).DataContext = vm;
                        Header = component.Tag;
                    }

                    break;
                case AFRWindowType.NewComponent:
                    // No header is set and no object is loaded for a new component.
                    Content = new NewComponentWindow();
                    break;
                case AFRWindowType.PipeRun:
                    var pipe = DatabaseHelper.GetPipeByID(windowSubject.datObjID.Value);
                    if (pipe == null)
                        tryToLoadObjectFailed = true;
                    else
                    {
                        Content = new PipeWindow();
                        var vm = AddFlowHelper.GetAddFlowVM(AddFlowHelper.AddFlowVMType.Default, windowSubject.WindowType, windowSubject.datObjID.Value);
                        if (vm == null)
                            return;
                        ((PipeWindow)Content).DataContext = vm;
                        Header = pipe.Pipename;
                    }

                    break;
                case AFRWindowType.LinkRun:
                    // A link whose unit is missing or deleted counts as missing too.
                    var link = unit == null ? null : DatabaseHelper.GetLinkByLinkID(unit.UnitID, windowSubject.datObjID.Value);
                    if (link == null)
                        tryToLoadObjectFailed = true;
                    else
                    {
                        Content = new AFRLinkWindow();
                        var vm = AddFlowHelper.GetAddFlowVM(AddFlowHelper.AddFlowVMType.RateMultiplier, windowSubject.WindowType, windowSubject.datObjID.Value, windowSubject.datUnitID.Value);
                        if (vm == null)
                            return;
                        ((AFRLinkWindow)Content).DataContext = vm;
                        Header = link.LinkName;
                    }
                    break;
                case AFRWindowType.RunParameters:
                    Content = new RunParameters();
                    Header = Localization.Navigation.lbl_RunParameters;
                    if (afrDocument != null && Content is RunParameters)
                    {
                        ((RunParameters) Content).DataContext = afrDocument;
                    }
                    break;
                case AFRWindowType.EventStatus:
                    Content = new AFREventStatusWindow();
                    Header = Localization.Navigation.lbl_OperationalStatus;
                    break;
                case AFRWindowType.GridView:
                    Content = new AFRChartGrid();
                    Header = Localization.Navigation.lbl_GridView;
                    break;
                case AFRWindowType.ReplayReview:
				    // Replay windows receive the container directly in their constructors.
				    Content = new AFRReplayReviewWindow(container);
				    Header = Localization.Navigation.lbl_ReplayControls;
				    break;
                case AFRWindowType.ReplayTank:
                    Content = new AFRReplayTankWindow(container);
				    Header = Localization.Navigation.lbl_TankReview;
				    break;
                case AFRWindowType.UnitReport:
                    Content = new AFRUnitReport();
				    Header = Localization.Navigation.lbl_UnitReport;
				    break;
                case AFRWindowType.UnitShutdown:
                    Content = new UnitShutdown();
				    Header = Localization.Navigation.lbl_UnitShutdownSlowdown;
				    break;
                default:
                    // Unknown window types get no content; the docking flags below are then left
                    // as they were, but the handlers are still attached and base initialization
                    // still runs.
                    Content = null;
                    break;
            }

            if (tryToLoadObjectFailed)
            {
                // The close is queued on the dispatcher, so it runs after InitializeScreen has
                // returned rather than while the screen is still being set up; on this path
                // neither handler is attached and base initialization is skipped.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // The active window is read when the queued action runs; if there is none, the
                    // screen is left open.
                    var win = container.Resolve<IShellApplication>().ActiveWindow;
                    if (win != null)
                        win.CloseScreen(this);
                }));
            }
            else
            {
                if (Content != null)
                {
                    AllowDocking = false;
                    AllowInDocumentHost = false;
                }
                // Both handlers rely on the container stored in UnityContainer above.
                Loaded += AFRWindowScreen_Loaded;
                Closing += AFRWindowScreen_Closing;
                base.InitializeScreen(container, screenSubject, screenState);
            }
        }

        void AFRWindowScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Null or non-FrameworkElement content skips all disposal, but the unit screen is
            // still notified.
            FrameworkElement screen = this.Content as FrameworkElement;
            if (screen != null)
            {
                var disposable = screen as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                var disposableVm = screen.DataContext as IDisposable;
                // A DataContext that implements IAddFlowVM is never disposed here even if it is
                // IDisposable; any other disposable DataContext is.
                if (disposableVm != null && !(screen.DataContext is IAddFlowVM))
                {
                    disposableVm.Dispose();
                }

            }

			NotifyUnitScreenThisClosed();
        }

		private void NotifyUnitScreenThisClosed()
		{
			//Notify the parent unit screen to close the switch button
			var thisSubject = this.ScreenSubject as AFRWindowScreenSubject;
			// Only UnitRun windows have a partner unit screen, and for them datObjID holds the
			// unit ID.
			if (thisSubject == null || thisSubject.WindowType != AFRWindowType.UnitRun)
				return;
			var shell = UnityContainer.Resolve<IShellApplication>().ActiveWindow;
			if (shell == null)
				return;
			// A match is a screen whose subject is an AFRUnitScreenSubject with UnitID equal to
			// this window's datObjID.
			var unitScreen = shell.FindScreen(x => (x.ScreenSubject is AFRUnitScreenSubject) && ((AFRUnitScreenSubject)x.ScreenSubject).UnitID == thisSubject.datObjID);
			// When a match is found, its ShowUnitWindow flag is cleared.
			if (unitScreen == null)
				return;
			((AFRUnitScreenSubject)unitScreen.ScreenSubject).ShowUnitWindow = false;
		}

        private void AFRWindowScreen_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first makes the sizing and tree focus run only on the first Loaded, not on
            // any later one.
            Loaded -= AFRWindowScreen_Loaded;

            var windowSubject = this.ScreenSubject as AFRWindowScreenSubject;

            FrameworkElement content = this.Content as FrameworkElement;
            if (content != null)
            {
                var win = ToolWindow.GetToolWindow(content);
                if (win != null)
                {
                    // Minimum and initial size are the content's minimums plus 50 each way:
                    // MinWidth 400 and MinHeight 300 give a 450 by 350 window that cannot shrink
                    // below that.
                    win.MinWidth = content.MinWidth + 50;
                    win.MinHeight = content.MinHeight + 50;
                    win.Width = content.MinWidth + 50;
                    win.Height = content.MinHeight + 50;
                    if (windowSubject != null)
                    {
                        // Without a subject, the tool window keeps its own ResizeMode, and the
                        // NoResize check below uses that value.
                        win.ResizeMode = windowSubject.ResizeMode;
                    }
                    if (win.ResizeMode == ResizeMode.NoResize)
                    {
                        //do not show the maximize and minimize button
                        win.AllowMaximize = false;
                        win.AllowMinimize = false;
                    }
                }
            }

            if (windowSubject == null)
                return;

            // With neither an object ID nor a unit ID there is no tree node to focus.
            if (windowSubject.datObjID == null && windowSubject.datUnitID == null)
                return;
            // focus the matching node in the tree
            var refreshEvent =
                UnityContainer.Resolve<IEventAggregator>()
                              .GetEvent<RefreshTreeEvent>();
            // Asks the tree to focus the node for this object, unit and window type; either ID may
            // be null when only the other is set.
            refreshEvent.Publish(new RefreshTreeEventArgs
            {
                Action = RefreshTreeAction.FocusNode,
                ID = (int?)windowSubject.datObjID,
                UnitID = (int?) windowSubject.datUnitID,
                Type = windowSubject.WindowType
            });
        }

        /// <summary>
        /// Indicates if the screen can be replaced with another screen of the same type when a subsequent OpenScreen() is called.         
        /// </summary>
        /// <returns>
        /// True if the screen can be replaced, false otherwise
        /// </returns>
        public override bool CanReplaceScreen()
        {
            // Per the summary above, a later OpenScreen call never replaces this screen.
            return false;
        }
    }
}
