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
            MainFlowDiagram = new AddFlow();
            Content = MainFlowDiagram;
        }

        public AddFlow MainFlowDiagram { get; private set; }
    }

    /// <summary>
    /// One unit's diagram: one scrollable diagram control.
    /// </summary>
    public class AFRUnitDiagram : ScrollViewer
    {
        public AFRUnitDiagram()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            MainUnitDiagram = new AddFlow();
            Content = MainUnitDiagram;
        }

        public AddFlow MainUnitDiagram { get; private set; }
    }
}
