using System.Windows;
using System.Windows.Controls;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Interfaces;
using Unity;

namespace BelneLia.AFR.Infrastructure.Windows
{
    /// <summary>
    /// Shows the fields of what it is given as a one-row grid: the object of an element view
    /// model, or the data context itself (the document).
    /// </summary>
    public class AFRObjectWindow : DataGrid
    {
        public AFRObjectWindow()
        {
            IsReadOnly = true;
            MinWidth = 400;
            MinHeight = 100;
            DataContextChanged += (sender, e) =>
            {
                var viewModel = e.NewValue as IAddFlowVM;
                ItemsSource = e.NewValue == null ? null : new[] { viewModel != null ? viewModel.DataObject : e.NewValue };
            };
        }
    }

    public class AFRTankWindow : AFRObjectWindow { }

    public class AFRUnitWindow : AFRObjectWindow { }

    public class ComponentWindow : AFRObjectWindow { }

    public class PipeWindow : AFRObjectWindow { }

    public class AFRLinkWindow : AFRObjectWindow { }

    public class AFRRateMultiplierWindow : AFRObjectWindow { }

    public class AFRSimulationMonitorWindow : AFRObjectWindow { }

    public class RunParameters : AFRObjectWindow { }

    /// <summary>
    /// Holds review mode: no screen opens from the navigator while this window is open.
    /// </summary>
    public class AFRReplayReviewWindow : TextBlock
    {
        public AFRReplayReviewWindow(IUnityContainer container)
        {
            Text = BelneLia.AFR.Resources.Localization.Navigation.msg_InReview;
            MinWidth = 300;
            MinHeight = 60;
            Loaded += (sender, e) => AddFlowHelper.NotInReviewMode = false;
            Unloaded += (sender, e) => AddFlowHelper.NotInReviewMode = true;
        }
    }
}
