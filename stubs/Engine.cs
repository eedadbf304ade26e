// Stand-ins for the reliability simulation engine and its results, which this program does not
// hold and which are not rebuilt: each view only says what it stands for.
using System.Windows.Controls;
using Unity;

namespace BelneLia.AFR.Infrastructure.Windows
{
    /// <summary>
    /// A view of the simulation engine, which is not here.
    /// </summary>
    public class EngineStandIn : TextBlock
    {
        public EngineStandIn(string name)
        {
            Text = name + ": part of the simulation engine, which is not in this program.";
            MinWidth = 300;
            MinHeight = 60;
        }
    }

    public class AFROverrideCapacityWindow : EngineStandIn { public AFROverrideCapacityWindow() : base("Override capacities") { } }
    public class AFRSimulationControlWindow : EngineStandIn { public AFRSimulationControlWindow() : base("Simulation control") { } }
    public class AFREventStatusWindow : EngineStandIn { public AFREventStatusWindow() : base("Operational status") { } }
    public class AFRChartGrid : EngineStandIn { public AFRChartGrid() : base("Grid view") { } }
    public class AFRReplayTankWindow : EngineStandIn { public AFRReplayTankWindow(IUnityContainer container) : base("Tank review") { } }
    public class AFRUnitReport : EngineStandIn { public AFRUnitReport() : base("Unit report") { } }
    public class UnitShutdown : EngineStandIn { public UnitShutdown() : base("Unit shutdown and slowdown") { } }
    public class NewComponentWindow : EngineStandIn { public NewComponentWindow() : base("New component") { } }
}

namespace BelneLia.AFR.Infrastructure.Controls.Results
{
    using BelneLia.AFR.Infrastructure.Windows;

    public class Culpability : EngineStandIn { public Culpability() : base("Culpability results") { } }
    public class UnitCapacity : EngineStandIn { public UnitCapacity() : base("Unit capacity results") { } }
    public class CapacityOverTime : EngineStandIn { public CapacityOverTime() : base("Capacity over time results") { } }
    public class UnitConvergence : EngineStandIn { public UnitConvergence() : base("Unit convergence results") { } }
    public class PipeProduction : EngineStandIn { public PipeProduction() : base("Pipe production results") { } }
    public class PipeFlows : EngineStandIn { public PipeFlows() : base("Pipe flow results") { } }
    public class TankLevels : EngineStandIn { public TankLevels() : base("Tank level results") { } }
    public class TankEvents : EngineStandIn { public TankEvents() : base("Tank event results") { } }
    public class SpareCoverage : EngineStandIn { public SpareCoverage() : base("Spare coverage results") { } }
}

namespace BelneLia.AFR.Infrastructure.ViewModels
{
    /// <summary>
    /// The culpability results of the engine: none are held here.
    /// </summary>
    public class AFRCulpabilityViewModel
    {
        public AFRCulpabilityViewModel(IUnityContainer container)
        {
        }
    }
}
