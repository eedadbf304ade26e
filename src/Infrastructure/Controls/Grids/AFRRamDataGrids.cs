/*
 * Read-only WPF data grids that bind to the Rows of a reliability data view model held in their
 * data context. The constructor that takes a view model sets it as the data context. It enables
 * dropping only for the events view model, and OnDrop passes the dropped data to that view model's
 * DropHandler. The units, tanks and pipes grids have only the parameterless constructor, so their
 * rows come from an inherited or assigned data context. The uncertainties grid builds its own view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneLia.AFR.Infrastructure.ViewModels;

namespace BelneLia.AFR.Infrastructure.Controls.Grids
{
    /// <summary>
    /// A data grid over its view model's rows.
    /// </summary>
    public class AFRRamDataGrid : DataGrid
    {
        public AFRRamDataGrid()
        {
            IsReadOnly = true;
            // The binding resolves against DataContext, so the grid stays empty until a view model
            // is present.
            SetBinding(ItemsSourceProperty, new Binding("Rows"));
        }

        public AFRRamDataGrid(AFRRamDataGridViewModel viewModel) : this()
        {
            DataContext = viewModel;
            AllowDrop = viewModel is AFRRamDataEventsViewModel;
        }

        /// <summary>
        /// Data dropped on the events grid goes to its view model's drop handler.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            var events = DataContext as AFRRamDataEventsViewModel;
            if (events != null && events.DropHandler != null)
            {
                events.DropHandler(e.Data);
            }
        }
    }

    public class AFRRamDataUnits : AFRRamDataGrid { }

    public class AFRRamDataTanks : AFRRamDataGrid { }

    public class AFRRamDataPipes : AFRRamDataGrid { }

    public class AFRRamDataFlowProfiles : AFRRamDataGrid
    {
        public AFRRamDataFlowProfiles(AFRRamDataFlowProfilesViewModel viewModel) : base(viewModel) { }
    }

    public class AFRRamDataSpares : AFRRamDataGrid
    {
        public AFRRamDataSpares(AFRRamDataSparesViewModel viewModel) : base(viewModel) { }
    }

    public class AFRRamDataSchedules : AFRRamDataGrid
    {
        public AFRRamDataSchedules(AFRRamDataSchedulesViewModel viewModel) : base(viewModel) { }
    }

    public class AFRRamDataUncertainties : AFRRamDataGrid
    {
        public AFRRamDataUncertainties() : base(new AFRRamDataUncertaintiesViewModel()) { }
    }

    public class AFRRamDataEqType : AFRRamDataGrid
    {
        public AFRRamDataEqType(AFRRamDataEventTypesViewModel viewModel) : base(viewModel) { }
    }
}
