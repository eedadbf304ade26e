/*
 * Builds the RAM Data branch of the navigation tree and keeps it in step with the open file. The
 * constructor seeds the filter list with the localized All option and subscribes to file-opened
 * and file-closed events; the tree itself is only built when a file is opened. Opening a file
 * clears and rebuilds a fixed set of nodes, and each leaf opens a RAM data grid screen through the
 * same screen factory with its own grid type. Closing a file empties both the nodes and the filter
 * list, which the next build restores.
 */
using System.Linq;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Events;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Unity;
using Localization = BelneLia.AFR.Resources.Localization;

namespace BelneLia.AFR.Modules.Navigation.ViewModels
{
	/// <summary>
	/// RAM Data node 
	/// </summary>
    public class AFRRAMDataViewModel : SimpleTreeNavigatorViewModel
    {
        /// <summary>
        /// Localized All text captured once, so UpdateFilterOptions can find and reinsert the same
        /// string after FileClosed has cleared the list.
        /// </summary>
        private string _filterOptionsAll;
        private readonly IUnityContainer _container;
		/// <summary>
		/// Also handed to every tree node built in BuildTree.
		/// </summary>
		private readonly IEventAggregator _eventAggregator;

		/// <summary>
		/// Ctor
		/// </summary>
        public AFRRAMDataViewModel(IUnityContainer container, IEventAggregator eventAggregator)
        {
            _container = container;
            // Only the All filter is ever offered, and the filter selector is hidden.
            IsFilterVisible = false;
	        this._eventAggregator = eventAggregator;

            _filterOptionsAll = Localization.Navigation.lbl_All;
            FilterOptions.Add(_filterOptionsAll);
			// FilterOptions holds exactly one entry at this point, so index 0 is the All option.
			SelectedFilter = FilterOptions[0];

			SubscribeEvents();
        }

		/// <summary>
		/// Subscribe the event
		/// </summary>
		private void SubscribeEvents()
		{
			// Without an aggregator neither handler is attached, so BuildTree never runs and this
			// node stays empty.
			if (_eventAggregator == null)
				return;
			_eventAggregator.GetEvent<FileOpenedEvent>().Subscribe(FileOpened);
			_eventAggregator.GetEvent<FileClosedEvent>().Subscribe(FileClosed);
		}

        /// <summary>
        /// Node header
        /// </summary>
        public string Header
        {
            get { return Localization.Navigation.lbl_RAMData; }
        }

        /// <summary>
        /// Navigation group key
        /// </summary>
        public string NavigationGroupKey
        {
            get { return "RAMDataGroup"; }
        }

		/// <summary>
		/// Handle the file opened event
		/// </summary>
		/// <param name="args"></param>
		private void FileOpened(object args)
		{
			// Clearing first keeps a second FileOpened without a FileClosed in between from adding
			// the nodes twice.
			Children.Clear();

			BuildTree();
		}

		/// <summary>
		/// Handle the file closed event
		/// </summary>
		/// <param name="obj"></param>
		private void FileClosed(object obj)
		{
			Children.Clear();
			// The filter list is emptied too; UpdateFilterOptions, called from BuildTree, adds All
			// back on the next open.
			FilterOptions.Clear();
		}

		/// <summary>
		/// Build the tree
		/// </summary>
        private void BuildTree()
        {
            // Each leaf node pairs the shared RAM data screen factory key with a subject whose
            // GridType selects the grid and whose Header names the screen.
            var units = new AFRTreeNodePresenter()
                {
                    Text = Localization.Navigation.lbl_Units,
                    EventAggregator = _eventAggregator,
                    ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                    ScreenSubject = new AFRRAMDataScreenSubject
                        {
                            GridType = RAMDataGridType.Units,
                            Header = Localization.Navigation.lbl_Units
                        }
                };

            var tanks = new AFRTreeNodePresenter()
            {
                Text = Localization.Navigation.lbl_Tanks,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.Tanks,
                    Header = Localization.Navigation.lbl_Tanks
                }
            };

            // Pipes, events and dataSources are constructed with false, unlike the leaf nodes, and
            // each of them carries child nodes.
            var pipes = new AFRTreeNodePresenter(false)
            {
                Text = Localization.Navigation.lbl_Pipes,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.Pipes,
                    Header = Localization.Navigation.lbl_Pipes
                }
            };

            var events = new AFRTreeNodePresenter(false)
            {
                Text = Localization.Navigation.lbl_Events,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.Events,
                    Header = Localization.Navigation.lbl_Events
                }
            };

            pipes.Children.Add(new AFRTreeNodePresenter()
            {
                Text = Localization.Navigation.lbl_FlowProfiles,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.FlowProfiles,
                    Header = Localization.Navigation.lbl_FlowProfiles
                }
            });

            events.Children.Add(new AFRTreeNodePresenter()
            {
                Text = Localization.Navigation.lbl_Spares,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.Spares,
                    Header = Localization.Navigation.lbl_Spares
                }
            });
            events.Children.Add(new AFRTreeNodePresenter()
            {
                Text = Localization.Navigation.lbl_Schedule,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.Schedulings,
                    Header = Localization.Navigation.lbl_Schedule
                }
            });

            // Has no screen factory key or subject, so it serves only as a parent for the
            // EventTypes node.
            var dataSources = new AFRTreeNodePresenter(false)
            {
                Text = Localization.Navigation.lbl_DataSources,
            };

            dataSources.Children.Add(new AFRTreeNodePresenter()
            {
                Text = Localization.Navigation.lbl_EventTypes,
                EventAggregator = _eventAggregator,
                ScreenFactoryKey = AFRScreenFactoryKeys.AFRRAMDataScreenFactory,
                ScreenSubject = new AFRRAMDataScreenSubject
                {
                    GridType = RAMDataGridType.EventTypes,
                    Header = Localization.Navigation.lbl_EventTypes
                }
            });

            // Resulting order: Units, Tanks, Pipes (Flow Profiles), Events (Spares, Schedule),
            // Data Sources (Event Types).
            Children.Add(units);
            Children.Add(tanks);
            Children.Add(pipes);
            Children.Add(events);
            Children.Add(dataSources);

            UpdateFilterOptions();
        }

        /// <summary>
        /// Update the filter options
        /// </summary>
        private void UpdateFilterOptions()
        {
            // Inserting at index 0 keeps All first, whether the list was emptied by FileClosed or
            // already holds it.
            if (!FilterOptions.Contains(_filterOptionsAll))
                FilterOptions.Insert(0, _filterOptionsAll);

			SelectedFilter = _filterOptionsAll;
        }

        protected override void OnSelectedFilterChanged(string oldValue, string newValue)
        {
            // A filter change only raises PropertyChanged for SelectedFilter; the tree is not
            // refiltered here.
            OnPropertyChanged("SelectedFilter");
        }
    }
}
