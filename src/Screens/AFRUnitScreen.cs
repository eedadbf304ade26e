using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Controls;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Infrastructure.ViewModels;
using BelneLia.AFR.Interfaces;
using BelneLia.AFR.Resources;
using System.Windows.Data;

using Microsoft.Practices.Composite.Events;
using Unity;
using Titan.Dal.Models;
using BelneLia.Visualisation.CommonShell;
using System.Windows.Controls;

using System.Windows.Input;
using Lassalle.WPF.Flow;
using System.Linq;
using System;
using System.Windows;

namespace BelneLia.AFR.Modules.Navigation.Screens
{
    /// <summary>
    /// The unit screen.
    /// </summary>
    public class AFRUnitScreen : ScreenContentControl
    {

        /// <summary>
        /// Gets the factory key.
        /// </summary>
        /// <value>
        /// The factory key.
        /// </value>
        public static string FactoryKey
        {
            get
            {
                return AFRScreenFactoryKeys.AFRUnitScreenFactory;
            }
        }

        public static bool IgnoreShowUnit { get; set; }
        /// <summary>
        /// Initializes the screen.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="screenSubject">The screen subject.</param>
        /// <param name="screenState">State of the screen.</param>
        public override void InitializeScreen(IUnityContainer container, Visualisation.CommonShell.ScreenSubject screenSubject, Visualisation.CommonShell.ScreenState screenState)
        {
            //// Required to ensure the states are restored correctly.
            AddFlowHelper.ElementPlacementMode = AddFlowHelper.ElementType.CreateItem;

            ////To ensure that this command is available
            this.ZoomToFitCommand = new AFRCommand<object>(this.ExecuteZoomToFitCommand);

            // Changes are saved before the wrong-subject check, so they are saved even when the
            // subject is not a unit subject.
            if (BaseShared.cCase != null)
            {
                BaseShared.SaveChanges();
            }

            if (UnitElementsHelper.cCase != null)
            {
                UnitElementsHelper.SaveChanges();
            }

            AFRUnitScreenSubject unitScreenSubject = screenSubject as AFRUnitScreenSubject;
            if (unitScreenSubject == null)
            {
                return;
            }

            this.UnityContainer = container;

            // Assumes UnitID has a value and names a known unit; a null ID or missing unit throws
            // here.
            datUnit unit = DatabaseHelper.GetUnitByID(unitScreenSubject.UnitID.Value);
            this.Header = unit.UnitName + " - " + BelneLia.AFR.Resources.Localization.Navigation.tab_UnitDiagram;
            // First throws if no diagram was built for this unit, so diagrams must exist before
            // the screen opens.
            UnitDiagramInfo ud = AddFlowHelper.UnitDiagram.First(u => u.UnitId == unit.UnitID);
            

            // The diagram object is shared and reused, so its flow control is cleared before the
            // unit's components are loaded into it again.
            this.Content = ud.UnitDiagramObject;

            //The flows must be created with the UnitDiagrams created on ProjectSettingsViewModel
            ud.AF.Clear();
            // The helper works on a single static flow control, so the diagram opened most
            // recently is the one it edits.
            UnitElementsHelper.AddFlow = ud.AF;
            UnitElementsHelper.LoadComponentDiagram(unit.UnitName);
            
            // Detail windows are asked for before the base initialisation; the requests are queued
            // on the dispatcher, so they run after this method returns.
            this.ShowScreen(unitScreenSubject);

            base.InitializeScreen(container, screenSubject, screenState);

            this.Closing += AFRUnitScreen_Closing;

            //if this.Content return null on next functions, the unit diagram was not loaded correctly, 
            //for this the tab on Navigator, will show an error information
            this.Loaded += AFRUnitScreen_Loaded;
           

            IAFRDocument doc = container.Resolve<IAFRDocument>();
            if (doc != null)
            {
                ((AFRUnitDiagram)this.Content).MainUnitDiagram.SetBinding(Lassalle.WPF.Flow.AddFlow.GridDrawProperty, new Binding()
                {
                    Path = new PropertyPath("ShowGridLines"),
                    Mode = BindingMode.TwoWay,
                    Source = doc
                });
            }

            // The flag is reset straight after the clear, so validation is cleared only for the
            // first unit screen opened.
            if (AddFlowValidationHelper.RUN_CLEAR_VALIDATION)
            {
                AddFlowValidationHelper.ClearValidation();
                AddFlowValidationHelper.RUN_CLEAR_VALIDATION = false; //Perform only once per session
            }
            AddFlowHelper.InitializeAddFlowVMs(AddFlowHelper.AddFlowVMType.UnitDiagram);
        }

        private void AFRUnitScreen_Loaded(object sender, RoutedEventArgs e)
        {
            // Zoom-to-fit runs only on the first Loaded, not each time the tab is shown again.
            this.Loaded -= AFRUnitScreen_Loaded;
            AFRUnitDiagram afrUnitDiagram = this.Content as AFRUnitDiagram;
            
            if (afrUnitDiagram != null  && afrUnitDiagram.MainUnitDiagram !=null)
            {
                //Avoid to call zoom to fit 2 times
                this.ProcessedZoomToFitOnLoaded = AddFlowHelper.ZoomToFit(afrUnitDiagram.MainUnitDiagram, 1d);
                // The screen's Zoom is copied from the diagram so that OnZoomChanged writes back
                // the same value.
                this.Zoom = afrUnitDiagram.MainUnitDiagram.Zoom;
            }
        }

        public bool ProcessedZoomToFitOnLoaded;

        /// <summary>
        /// Handles the Closing event of the AFRUnitScreen control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void AFRUnitScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unsubscribed first so the save runs once per close.
            this.Closing -= AFRUnitScreen_Closing;

            if (BaseShared.cCase != null)
            {
                BaseShared.SaveChanges();
            }

            if (UnitElementsHelper.cCase != null)
            {
                UnitElementsHelper.SaveChanges();
            }
        }

        /// <summary>
        /// Overrides the on preview mouse wheel event.
        /// </summary>
        /// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // One standard wheel notch has a delta of 120, which gives 0.1 zoom per notch; 3
                // notches give 0.3.
                double zoom = e.Delta / 1200.0;
                if (zoom > 0)
                {
                    // A step that would go past the limit is dropped rather than clamped, so zoom
                    // can stop short of the limit, e.g. at 0.95 with a maximum of 1.0.
                    if (this.Zoom + zoom <= this.ZoomMaximum)
                    {
                        this.Zoom += zoom;
                    }
                }
                else if (zoom < 0)
                {
                    if (this.Zoom + zoom >= this.ZoomMinimum)
                    {
                        this.Zoom += zoom;
                    }
                }
            }
        }

        /// <summary>
        /// Called when zoom changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            AFRUnitDiagram afrUnitDiagram = this.Content as AFRUnitDiagram;
            if (afrUnitDiagram != null && afrUnitDiagram.MainUnitDiagram != null)
            {
                afrUnitDiagram.MainUnitDiagram.Zoom = newValue;
            }
        }

        /// <summary>
        /// Executes the zoom to fit command.
        /// </summary>
        /// <param name="arg">The argument.</param>
        private void ExecuteZoomToFitCommand(object arg)
        {
            AFRUnitDiagram afrUnitDiagram = this.Content as AFRUnitDiagram;
            if (afrUnitDiagram != null && afrUnitDiagram.MainUnitDiagram != null)
            {
                // The argument is cast to double?, so it must be null or a boxed double; any other
                // type throws.
                AddFlowHelper.ZoomToFit(afrUnitDiagram.MainUnitDiagram, (double?)arg);
                this.Zoom = afrUnitDiagram.MainUnitDiagram.Zoom;
            }
        }

        /// <summary>
        /// Determines whether the specified screen factory key satisfies current screen requirements.
        /// </summary>
        /// <param name="screenFactoryKey">The screen factory key.</param>
        /// <param name="screenSubject">The screen subject.</param>
        /// <returns>
        /// This is implement to search which screen matches the requirements declared in the ScreenSubject.
        /// </returns>
        public override bool SatisfiesScreenRequirements(string screenFactoryKey, Visualisation.CommonShell.ScreenSubject screenSubject)
        {
            AFRUnitScreenSubject currentScreenSubject = this.ScreenSubject as AFRUnitScreenSubject;
            AFRUnitScreenSubject otherScreenSubject = screenSubject as AFRUnitScreenSubject;
            if (currentScreenSubject == null || otherScreenSubject == null)
            {
                return false;
            }

            // Screens with no unit ID never match, even against each other.
            var satisfies = currentScreenSubject.UnitID != null && otherScreenSubject.UnitID != null && currentScreenSubject.UnitID.Value == otherScreenSubject.UnitID.Value;
            // Only the matching screen, which is reused, opens the requested detail windows.
            if (satisfies)
                this.ShowScreen(otherScreenSubject);
            return satisfies;
        }

        /// <summary>
        /// Shows the screen.
        /// </summary>
        /// <param name="unitScreenSubject">The unit screen subject.</param>
        private void ShowScreen(AFRUnitScreenSubject unitScreenSubject)
        {
            if (unitScreenSubject == null)
            {
                return;
            }

            //execute these functions synchronously(recurring event) might cause a freeze
            if (unitScreenSubject.ShowUnitWindow && !AFRUnitScreen.IgnoreShowUnit)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                            new ShowScreenEventArgs()
                            {
                                ReuseExisting = ShowScreenReuseOptions.ReuseExistingScreen,
                                InitialLocation = ScreenLocation.CenterScreen,
                                ScreenFactoryKey = AFRScreenFactoryKeys.AFRWindowScreenFactory,
                                ScreenSubject = new AFRWindowScreenSubject()
                                {
                                    datObjID = unitScreenSubject.UnitID,
                                    WindowType = AFRWindowType.UnitRun
                                }
                            });
                    }));
            }

            AFRWindowType? windowType = null;
            long? windowID = null;

            // Only one detail window is opened, with event taking priority over rate multiplier
            // and then link.
            if (unitScreenSubject.EventID != null)
            {
                windowID = unitScreenSubject.EventID;
                windowType = AFRWindowType.ComponentRun;
            }
            else if (unitScreenSubject.RateMultiplierID != null)
            {
                windowID = unitScreenSubject.RateMultiplierID;
                windowType = AFRWindowType.RateMultipler;
            }
            else if (unitScreenSubject.LinkID != null)
            {
                windowID = unitScreenSubject.LinkID;
                windowType = AFRWindowType.LinkRun;
            }


            if (windowID != null)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        this.UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>().Publish(
                            new ShowScreenEventArgs()
                            {
                                ReuseExisting = ShowScreenReuseOptions.ReuseExistingScreen,
                                InitialLocation = ScreenLocation.CenterScreen,
                                ScreenFactoryKey = AFRScreenFactoryKeys.AFRWindowScreenFactory,
                                ScreenSubject = new AFRWindowScreenSubject()
                                {
                                    datObjID = windowID,
                                    datUnitID = unitScreenSubject.UnitID,
                                    WindowType = (AFRWindowType)windowType
                                }
                            });
                    }));
            }

        }

        /// <summary>
        /// Gets a value indicating whether this instance can be replaced in a changed case file.
        /// </summary>
        /// <returns>
        /// True if this instance can be replaced; otherwise, false.
        /// </returns>
        public override bool CanReplaceScreen()
        {
            return false;
        }
    }
}
