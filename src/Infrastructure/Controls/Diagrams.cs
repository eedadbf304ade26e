using System.Windows.Controls;
using Lassalle.WPF.Flow;

namespace BelneLia.AFR.Infrastructure.Controls
{
    /// <summary>
    /// The flow diagram: one scrollable diagram control.
    /// </summary>
    public class AFRFlowDiagram : ScrollViewer
    {
        public AFRFlowDiagram()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            MainFlowDiagam = new AddFlow();
            Content = MainFlowDiagam;
        }

        public AddFlow MainFlowDiagam { get; private set; }
    }

    /// <summary>
    /// One unit's diagram: one scrollable diagram control.
    /// </summary>
    public class AFRUnitDiagram : ScrollViewer
    {
        public AFRUnitDiagram()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            MainUnitDiagam = new AddFlow();
            Content = MainUnitDiagam;
        }

        public AddFlow MainUnitDiagam { get; private set; }
    }
}
