/*
 * Builds a navigator view whose header and key are copied from the injected view model, uses one
 * display-options icon for both image sizes, and turns off favorites.
 */
using BelneLia.AFR.Modules.Navigation.ViewModels;
using BelneLia.Visualisation.CommonImages;
using BelneLia.Visualisation.CommonShell;
using Unity;

namespace BelneLia.AFR.Modules.Navigation.Views
{
    public class AFRRAMDataView : TreeNavigatorView
    {
        #region Constructor

        /// <summary>
        /// Unity builds the view through this constructor and supplies the view model.
        /// </summary>
        [InjectionConstructor]
        public AFRRAMDataView(AFRRAMDataViewModel viewModel)
        {
            Header = viewModel.Header;
            LargeImage = CommonImages.Instance.FlowsheetDisplayOptions_32;
            SmallImage = CommonImages.Instance.FlowsheetDisplayOptions_32;
            Key = viewModel.NavigationGroupKey;
            IsFavoritesAllowed = false;
            ViewModel = viewModel;
        }

        #endregion
    }
}
