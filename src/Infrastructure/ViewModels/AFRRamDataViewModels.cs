/*
 * View models that give each reliability data grid its rows. Each takes one list directly from
 * DatabaseHelper.CurrentCaseObject in its constructor. A case must therefore be open before any of
 * them is created, or the constructor throws NullReferenceException. Rows refers to the case's own
 * List, which raises no change notifications, so later additions or removals are not pushed to a
 * grid. A view model made before another case is opened keeps showing the old case's list.
 */
using System;
using System.Collections;
using BelneLia.AFR.Infrastructure.Helpers;
using Unity;

namespace BelneLia.AFR.Infrastructure.ViewModels
{
    /// <summary>
    /// The rows of one reliability data grid, taken from the open case.
    /// </summary>
    public class AFRRamDataGridViewModel
    {
        public AFRRamDataGridViewModel(IEnumerable rows)
        {
            Rows = rows;
        }

        public IEnumerable Rows { get; private set; }
    }

    public class AFRRamDataUnitsViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataUnitsViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datUnits) { }
    }

    public class AFRRamDataTanksViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataTanksViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datTanks) { }
    }

    public class AFRRamDataPipesViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataPipesViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datPipes) { }
    }

    public class AFRRamDataFlowProfilesViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataFlowProfilesViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datFlowProfiles) { }
    }

    /// <summary>
    /// The events grid lists the case's components; data dropped on it goes to the drop handler.
    /// </summary>
    public class AFRRamDataEventsViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataEventsViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datComponents) { }

        /// <summary>
        /// Null until SetDropHandler is called, and the grid ignores drops until then.
        /// </summary>
        public Action<object> DropHandler { get; private set; }

        public void SetDropHandler(Action<object> dropHandler)
        {
            DropHandler = dropHandler;
        }
    }

    public class AFRRamDataSparesViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataSparesViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datSpares) { }
    }

    public class AFRRamDataSchedulesViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataSchedulesViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datSchedules) { }
    }

    public class AFRRamDataUncertaintiesViewModel : AFRRamDataGridViewModel
    {
        /// <summary>
        /// Unlike the other view models, this one takes no container, which lets
        /// AFRRamDataUncertainties create it directly.
        /// </summary>
        public AFRRamDataUncertaintiesViewModel() : base(DatabaseHelper.CurrentCaseObject.datUncertainties) { }
    }

    public class AFRRamDataEventTypesViewModel : AFRRamDataGridViewModel
    {
        public AFRRamDataEventTypesViewModel(IUnityContainer container) : base(DatabaseHelper.CurrentCaseObject.datEventTypes) { }
    }
}
