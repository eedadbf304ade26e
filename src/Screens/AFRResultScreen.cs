/*
 * Shows one kind of simulation result, chosen by the result type on an AFRResultScreenSubject,
 * inside a shell screen. InitializeScreen saves pending edits held by BaseShared and
 * UnitElementsHelper, then builds the matching results control only when the document is neither
 * running a simulation nor writing results and that category of results is available. Otherwise,
 * the screen shows a ResultScreenOverlay. The Closing handler hooked up during initialization
 * disposes the content if it is disposable. SatisfiesScreenRequirements lets the shell match an
 * existing screen to a request by result type alone.
 */
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Controls.Results;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Interfaces;
using Unity;
using System;
using System.ComponentModel;
using System.Windows;

namespace BelneLia.AFR.Modules.Navigation.Screens
{
    /// <summary>
    /// The content control for viewing AFR results.
    /// </summary>
    public class AFRResultScreen : Visualisation.CommonShell.ScreenContentControl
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
                return AFRScreenFactoryKeys.AFRResultScreenFactory;
            }
        }

        /// <summary>
        /// Initializes the screen.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="screenSubject">The screen subject.</param>
        /// <param name="screenState">State of the screen.</param>
        public override void InitializeScreen(IUnityContainer container, Visualisation.CommonShell.ScreenSubject screenSubject, Visualisation.CommonShell.ScreenState screenState)
        {
            // A subject of any other type makes the method return before anything is set, so no
            // header, content or Closing handler is set up and the base initialization is skipped.
            AFRResultScreenSubject afrResultScreenSubject = screenSubject as AFRResultScreenSubject;
            
            if (afrResultScreenSubject == null)
            {
                return;
            }

            this.ZoomEnabled = false;
            this.UnityContainer = container;
            // A subject with no header of its own falls back to the localized Results label.
            this.Header = afrResultScreenSubject.Header ?? BelneLia.AFR.Resources.Localization.Navigation.lbl_Results;
            IAFRDocument doc = container.Resolve<IAFRDocument>();
            // While a simulation runs or results are being written, no result control is built,
            // and the overlay further down becomes the content.
            if (doc.IsSimulationRunning == false && doc.IsWritingResults == false)
            {
                // Pending changes are saved before any result view is built; each helper is saved
                // only when it holds a case.
                if (BaseShared.cCase != null)
                {
                    BaseShared.SaveChanges();
                }

                if (UnitElementsHelper.cCase != null)
                {
                    UnitElementsHelper.SaveChanges();
                }

                // Each case checks the availability flag for its own category: unit, pipe, tank or
                // spare results. If the flag is false, the content is left unset, so the fallback
                // below applies.
                switch (afrResultScreenSubject.ResultType)
                {
                    case ResultsType.Culpability:
                        if (doc.AreUnitResultsAvailable)
                        {
                            this.Content = new Culpability();
                            // Culpability is the only result view given a view model here; it is
                            // built from the container and set as the control's DataContext.
                            Infrastructure.ViewModels.AFRCulpabilityViewModel viewModel = new Infrastructure.ViewModels.AFRCulpabilityViewModel(container);
                            ((Culpability)this.Content).DataContext = viewModel;
                        }
                        break;

                    case ResultsType.UnitCapacity:
                        if (doc.AreUnitResultsAvailable)
                        {
                            this.Content = new UnitCapacity();
                        }
                        break;

                    case ResultsType.CapacityOverTime:
                        if (doc.AreUnitResultsAvailable)
                        {
                            this.Content = new CapacityOverTime();
                        }
                        break;

                    case ResultsType.UnitConvergence:
                        if (doc.AreUnitResultsAvailable)
                        {
                            this.Content = new UnitConvergence();
                        }
                        break;

                    case ResultsType.PipeProduction:
                        if (doc.ArePipeResultsAvailable)
                        {
                            this.Content = new PipeProduction();
                        }
                        break;

                    case ResultsType.PipeFlows:
                        if (doc.ArePipeResultsAvailable)
                        {
                            this.Content = new PipeFlows();
                        }
                        break;

                    case ResultsType.TankLevels:
                        if (doc.AreTankResultsAvailable)
                        {
                            this.Content = new TankLevels();
                        }
                        break;

                    case ResultsType.TankEvents:
                        if (doc.AreTankResultsAvailable)
                        {
                            this.Content = new TankEvents();
                        }
                        break;

                    case ResultsType.SpareCoverage:
                        if (doc.AreSpareResultsAvailable)
                        {
                            this.Content = new SpareCoverage();
                        }
                        break;

                    default:
                        // An unknown result type clears the content explicitly, so the overlay
                        // replaces anything assigned earlier.
                        this.Content = null;
                        break;
                }
            }

            // For example, a TankLevels request with AreTankResultsAvailable false leaves the
            // content null, so the overlay is shown instead of an empty screen.
            if (this.Content == null)
            {
                this.Content = new ResultScreenOverlay();
            }

            // Hooked up only on the successful path, after the content is final, so the handler
            // disposes the control actually displayed.
            this.Closing += AFRResultScreen_Closing;

            base.InitializeScreen(container, screenSubject, screenState);
        }

        /// <summary>
        /// Handles the Closing event of the AFRResultScreen control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void AFRResultScreen_Closing(object sender, CancelEventArgs e)
        {
            // The handler unsubscribes itself, so one subscription disposes the content at most
            // once.
            this.Closing -= AFRResultScreen_Closing;
            FrameworkElement el = this.Content as FrameworkElement;
            if (el != null)
            {
                // Only content that is both a FrameworkElement and IDisposable is disposed; other
                // content is left alone.
                IDisposable disposableContent = el as IDisposable;
                if (disposableContent != null)
                {
                    disposableContent.Dispose();
                }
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
            // Always false, so this screen is never swapped out when the case file changes.
            return false;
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
            // Requests for other subject types never match this screen.
            AFRResultScreenSubject otherScreenSubject = screenSubject as AFRResultScreenSubject;
            if (otherScreenSubject == null)
            {
                return false;
            }

            // Only the result type is compared; the header and the screen factory key play no
            // part, so two requests for the same result type count as the same screen.
            return ((AFRResultScreenSubject)this.ScreenSubject).ResultType == otherScreenSubject.ResultType;
        }
    }
}
