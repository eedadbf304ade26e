/*
 * Enumerations that choose which reliability data grid, which results view, or which window or
 * object type a screen or tree refresh concerns.
 */
namespace BelneLia.AFR.Infrastructure
{
    public enum RAMDataGridType
    {
        Units,
        Tanks,
        Pipes,
        FlowProfiles,
        Events,
        Spares,
        Schedulings,
        Uncertainty,
        EventTypes
    }

    public enum ResultsType
    {
        Culpability,
        UnitCapacity,
        CapacityOverTime,
        UnitConvergence,
        PipeProduction,
        PipeFlows,
        TankLevels,
        TankEvents,
        SpareCoverage
    }

    /// <summary>
    /// The windows of the window screen, and the object types that the tree refresh names.
    /// </summary>
    public enum AFRWindowType
    {
        /// <summary>
        /// The window kinds come first, followed by the object types Unit through Link;
        /// RefreshTreeEventArgs.Type uses this same enum.
        /// </summary>
        OverrideCapacity,
        RateMultipler,
        SimulationControl,
        SimulationMonitor,
        TankRun,
        UnitRun,
        ComponentRun,
        NewComponent,
        PipeRun,
        LinkRun,
        RunParameters,
        EventStatus,
        GridView,
        ReplayReview,
        ReplayTank,
        UnitReport,
        UnitShutdown,
        Unit,
        Tank,
        Pipe,
        Component,
        Rate,
        Link
    }
}
