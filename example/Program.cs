/*
 * Runs the navigation module on its own inside a bare WPF shell. Main builds a Unity container and
 * registers one event aggregator, the shell under four shell interfaces, and a document whose
 * simulation and result flags are fixed at false. It then resolves and initializes
 * NavigationModule, reads a case from XML into DatabaseHelper.CurrentCaseObject, sets two static
 * helper flags and publishes FileOpenedEvent with the path. Only after all of that does it start
 * the WPF message loop.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using BelneLia.AFR.Infrastructure.Events;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Interfaces;
using BelneLia.AFR.Modules.Navigation;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Titan.Dal.Models;
using Unity;

namespace BelneLia.AFR.Example
{
    /// <summary>
    /// The open document. No simulation engine is here, so no results are ever available.
    /// </summary>
    public class AFRDocument : IAFRDocument, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for ShowGridLines; the setter below raises PropertyChanged.
        /// </summary>
        private bool _showGridLines;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowGridLines
        {
            get { return _showGridLines; }
            set
            {
                // The event is raised on every set, even when the value is unchanged.
                _showGridLines = value;
                // Copying the delegate to a local means a subscriber removed between the null
                // check and the call cannot cause a NullReferenceException.
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("ShowGridLines"));
                }
            }
        }

        public bool IsSimulationRunning { get { return false; } }
        public bool IsWritingResults { get { return false; } }
        public bool AreUnitResultsAvailable { get { return false; } }
        public bool ArePipeResultsAvailable { get { return false; } }
        public bool AreTankResultsAvailable { get { return false; } }
        public bool AreSpareResultsAvailable { get { return false; } }
    }

    public static class Program
    {
        /// <summary>
        /// Loads the module into a plain shell and opens the case file named on the command line,
        /// else the sample case beside the program.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application();
            var container = new UnityContainer();
            var eventAggregator = new EventAggregator();
            // The same instance goes to the shell and is later used to publish FileOpenedEvent, so
            // anything that resolves the aggregator from the container receives that event.
            container.RegisterInstance<IEventAggregator>(eventAggregator);
            var shell = new ShellWindow(container, eventAggregator);
            // One shell object is registered under each of the four interfaces, so all of them
            // resolve to the same instance.
            container.RegisterInstance<ICommonShellViewRegistry>(shell);
            container.RegisterInstance<IScreenFactoryCatalog>(shell);
            container.RegisterInstance<IShellApplication>(shell);
            container.RegisterInstance<IShellMainWindow>(shell);
            container.RegisterInstance<IAFRDocument>(new AFRDocument());
            // The module is initialized before any case is loaded, so subscriptions it makes to
            // FileOpenedEvent are in place for the publish below.
            container.Resolve<NavigationModule>().Initialize();

            // With no argument, the sample is looked up in the program's base directory, not the
            // current directory; a missing file makes OpenRead throw before any window opens.
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleCase.xml");
            using (var stream = File.OpenRead(path))
            {
                DatabaseHelper.CurrentCaseObject = (datCase)new XmlSerializer(typeof(datCase)).Deserialize(stream);
            }
            // Both flags are set before the publish, so FileOpenedEvent handlers already see the
            // case marked as opened.
            AddFlowHelper.FILE_OPENED = true;
            AddFlowValidationHelper.RUN_CLEAR_VALIDATION = true;
            eventAggregator.GetEvent<FileOpenedEvent>().Publish(path);

            // Blocks until the shell window closes.
            application.Run(shell);
        }
    }
}
