/*
 * Builds a navigator view whose header and key are copied from the injected view model, uses one
 * flowsheet icon for both image sizes, and turns off favorites.
 */
using BelneLia.AFR.Modules.Navigation.ViewModels;
using BelneLia.Visualisation.CommonImages;
using BelneLia.Visualisation.CommonShell;
using Unity;

namespace BelneLia.AFR.Modules.Navigation.Views
{
    public class AFRSimulationView : TreeNavigatorView
    {
        #region Constructor

        [InjectionConstructor]
        public AFRSimulationView(AFRSimulationViewModel viewModel)
        {
            Header = viewModel.Header;
            LargeImage = CommonImages.Instance.Flowsheet_32;
            SmallImage = CommonImages.Instance.Flowsheet_32;
            // Key is set to the view model's navigation group key.
            Key = viewModel.NavigationGroupKey;
            IsFavoritesAllowed = false;
            ViewModel = viewModel;
        }

        #endregion
    }
}
