/*
 * Subjects handed to the shell to describe a screen to open: the flow, unit, window, reliability
 * data and result screens. Each carries what its screen needs, such as nullable IDs of the objects
 * concerned, the grid or result type and a header. The events grid subject adds a drop handler.
 */
using System;
using System.Windows;
using BelneLia.Visualisation.CommonShell;

namespace BelneLia.AFR.Infrastructure
{
    public class AFRFlowScreenSubject : ScreenSubject
    {
        public long? TankID { get; set; }
        public long? PipeID { get; set; }
    }

    public class AFRUnitScreenSubject : ScreenSubject
    {
        public long? UnitID { get; set; }
        public long? EventID { get; set; }
        public long? RateMultiplierID { get; set; }
        public long? LinkID { get; set; }
        public bool ShowUnitWindow { get; set; }
    }

    public class AFRWindowScreenSubject : ScreenSubject
    {
        public AFRWindowScreenSubject()
        {
            // Windows can be resized unless a caller assigns another mode after construction.
            ResizeMode = ResizeMode.CanResize;
        }

        public long? datObjID { get; set; }
        public long? datUnitID { get; set; }
        public AFRWindowType WindowType { get; set; }
        public ResizeMode ResizeMode { get; set; }
    }

    public class AFRRAMDataScreenSubject : ScreenSubject
    {
        public RAMDataGridType GridType { get; set; }
        public string Header { get; set; }
    }

    public class AFRRAMDataEventsScreenSubject : AFRRAMDataScreenSubject
    {
        /// <summary>
        /// Takes the data dropped on the events grid.
        /// </summary>
        public Action<object> DropHandler { get; set; }
    }

    public class AFRResultScreenSubject : ScreenSubject
    {
        public ResultsType ResultType { get; set; }
        public string Header { get; set; }
    }
}
