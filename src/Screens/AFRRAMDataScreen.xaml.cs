/*
 * Screen that shows one reliability data grid, chosen by the subject's GridType. For most grid
 * types it also builds a view model from the container and makes it the view's DataContext. After
 * the content is built, it saves pending flowsheet and unit edits and resets placement mode. On
 * close it disposes the content and its DataContext when they implement IDisposable. An open
 * screen matches a new request only when both subjects have the same GridType.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Controls;
using BelneLia.AFR.Infrastructure.Controls.Grids;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Infrastructure.ViewModels;
using BelneLia.AFR.Resources.Localization;
using BelneLia.Visualisation.CommonImages;
using BelneLia.Visualisation.CommonShell;
using Unity;

#endregion

namespace BelneLia.AFR.Modules.Navigation.Screens
{
    public class AFRRAMDataScreen : ScreenContentControl
    {
        #region Properties

        public static string FactoryKey { get { return AFRScreenFactoryKeys.AFRRAMDataScreenFactory; } }

        #endregion

        #region Methods

        /// <summary>
        /// A subject of another type leaves the screen empty and uninitialized. A failure here is
        /// shown to the user and closes the screen.
        /// </summary>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            try
            {
                var subject = screenSubject as AFRRAMDataScreenSubject;

                if (subject == null)
                {
                    return;
                }

                ZoomEnabled = false;
                UnityContainer = container;

                Header = subject.Header ?? "Reliability Data Editor";

                // FlowProfiles, Events, Spares, Schedulings and EventTypes pass the view model to
                // the view's constructor as well as setting it as DataContext. Uncertainty gets no
                // view model here, and an unlisted type leaves Content null.
                switch (subject.GridType)
                {
                    case RAMDataGridType.Units:
                        Content = new AFRRamDataUnits();
                        var unitsViewModel = new AFRRamDataUnitsViewModel(container);
                        (Content as AFRRamDataUnits).DataContext = unitsViewModel;
                        break;
                    case RAMDataGridType.Tanks:
                        Content = new AFRRamDataTanks();
                        var tanksViewModel = new AFRRamDataTanksViewModel(container);
                        (Content as AFRRamDataTanks).DataContext = tanksViewModel;
                        break;
                    case RAMDataGridType.Pipes:
                        Content = new AFRRamDataPipes();
                        var pipesViewModel = new AFRRamDataPipesViewModel(container);
                        (Content as AFRRamDataPipes).DataContext = pipesViewModel;
                        break;
                    case RAMDataGridType.FlowProfiles:
                        var flowProfilesViewModel = new AFRRamDataFlowProfilesViewModel(container);
                        Content = new AFRRamDataFlowProfiles(flowProfilesViewModel);
                        (Content as AFRRamDataFlowProfiles).DataContext = flowProfilesViewModel;
                        break;
                    case RAMDataGridType.Events:
                        var eventsViewModel = new AFRRamDataEventsViewModel(container);
                        Content = new AFRRamDataGrid(eventsViewModel);
                        (Content as AFRRamDataGrid).DataContext = eventsViewModel;
                        // Only the events subject subtype carries a drop handler; a plain
                        // AFRRAMDataScreenSubject with GridType Events gets none.
                        if (screenSubject is AFRRAMDataEventsScreenSubject)
                        {
                            var eventsSubject = (AFRRAMDataEventsScreenSubject)screenSubject;
                            eventsViewModel.SetDropHandler(eventsSubject.DropHandler);
                        }
                        break;
                    case RAMDataGridType.Spares:
                        var sparesViewModel = new AFRRamDataSparesViewModel(container);
                        Content = new AFRRamDataSpares(sparesViewModel);
                        (Content as AFRRamDataSpares).DataContext = sparesViewModel;
                        break;
                    case RAMDataGridType.Schedulings:
                        var schedulingsViewModel = new AFRRamDataSchedulesViewModel(container);
                        Content = new AFRRamDataSchedules(schedulingsViewModel);
                        (Content as AFRRamDataSchedules).DataContext = schedulingsViewModel;
                        break;
                    case RAMDataGridType.Uncertainty:
                        Content = new AFRRamDataUncertainties();
                        break;
                    case RAMDataGridType.EventTypes:
                        var eventTypesViewModel = new AFRRamDataEventTypesViewModel(container);
                        Content = new AFRRamDataEqType(eventTypesViewModel);
                        (Content as AFRRamDataEqType).DataContext = eventTypesViewModel;
                        break;
                    default:
                        Content = null;
                        break;
                }

                // IsLoaded is cleared first. Then pending flowsheet and unit changes are saved,
                // each only when its case is set.
                BaseShared.IsLoaded = false;
                if (BaseShared.cCase != null)
                {
                    //Save existing Unit and flowsheet here.
                    BaseShared.SaveChanges();
                }
                if (UnitElementsHelper.cCase != null)
                {
                    UnitElementsHelper.SaveChanges();
                }
                AddFlowHelper.ElementPlacementMode = AddFlowHelper.ElementType.None;
                // The Closing handler is attached only when initialization gets this far. The
                // early return for a subject of another type, or an exception before this point,
                // leaves it unattached.
                Closing += AFRRAMDataScreen_Closing;
                base.InitializeScreen(container, screenSubject, screenState);
            }
            catch (Exception ex)
            {
                // The user is told of the failure, and the partly set up screen closes itself once
                // initialization has returned.
                MessageBox.Show(ex.Message, AFRVersionInfo.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The screen is closed through the active window only; with no active window
                    // it stays open.
                    var win = container.Resolve<IShellApplication>().ActiveWindow;
                    if (win != null)
                        win.CloseScreen(this);
                }));
            }
        }

        private void AFRRAMDataScreen_Closing(object sender, CancelEventArgs e)
        {
            // Detached first so the cleanup runs only once.
            Closing -= AFRRAMDataScreen_Closing;
            var grid = Content as FrameworkElement;
            if (grid != null)
            {
                // The content and its DataContext are disposed separately, each only if it
                // implements IDisposable.
                var gridHandler = grid as IDisposable;
                if (gridHandler != null)
                {
                    gridHandler.Dispose();
                }
                var viewModel = grid.DataContext as IDisposable;
                if (viewModel != null)
                {
                    viewModel.Dispose();
                }
            }
        }

        /// <summary>
        /// Disallow downcast of CompositeScreen to AFRRAMDataScreen when opening additional screens
        /// </summary>
        /// <returns></returns>
        public override bool CanReplaceScreen()
        {
            return false;
        }

        public override bool SatisfiesScreenRequirements(string screenFactoryKey, ScreenSubject screenSubject)
        {
            // A null subject or one of another type never matches.
            var otherScreenSubject = screenSubject as AFRRAMDataScreenSubject;
            if (otherScreenSubject == null)
            {
                return false;
            }

            // Compares against this screen's own subject and ignores the factory key. An open
            // Tanks grid matches a new Tanks request but not a Pipes one.
            return ((AFRRAMDataScreenSubject)ScreenSubject).GridType == otherScreenSubject.GridType;
        }

        #endregion
    }          
}
