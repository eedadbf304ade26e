using System.Windows;
using System.Windows.Controls;
using BelneLia.AFR.Infrastructure.Helpers;

namespace BelneLia.AFR.Infrastructure.Controls
{
    /// <summary>
    /// Lists the validation messages.
    /// </summary>
    public class AFRMessagePanel : ListBox
    {
        public AFRMessagePanel()
        {
            ItemsSource = AddFlowValidationHelper.ValidationMessages;
        }
    }
}

namespace BelneLia.AFR.Infrastructure.Controls.Results
{
    /// <summary>
    /// Shown by the result screen in place of results that are not available.
    /// </summary>
    public class ResultScreenOverlay : TextBlock
    {
        public ResultScreenOverlay()
        {
            Text = BelneLia.AFR.Resources.Localization.Navigation.msg_NoResults;
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
