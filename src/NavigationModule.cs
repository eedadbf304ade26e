/*
 * Module whose Initialize adds two views to the shell's Navigator region and registers six screen
 * types in the Unity container. Each screen type is a named registration of ScreenContentControl
 * under that screen's static FactoryKey. Resolving ScreenContentControl with one of those keys
 * therefore builds the matching screen class. In Unity a second registration under the same name
 * replaces the first, so the keys must differ.
 */
#region

using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Modules.Navigation.Screens;
using BelneLia.AFR.Modules.Navigation.Views;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Modularity;
using Unity;
#endregion

namespace BelneLia.AFR.Modules.Navigation
{
    /// <summary>
    /// This project contains all content for the Navigator pane of the CommonShell.
    /// </summary>
    public class NavigationModule : IModule
    {
        #region Constructors & Fields

        /// <summary>
        /// All three are set once by constructor injection. Initialize uses the view registry for
        /// the navigator views and the container for the screen registrations.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly ICommonShellViewRegistry _viewRegistry;
        private readonly IScreenFactoryCatalog _screenFactoryCatalog;

        public NavigationModule(IUnityContainer container, ICommonShellViewRegistry viewRegistry, IScreenFactoryCatalog screenFactoryCatalog)
        {
            _container = container;
            _viewRegistry = viewRegistry;
            _screenFactoryCatalog = screenFactoryCatalog;
        }

        #endregion

        #region Implementation of IModule

        /// <summary>
        /// Both views go into the same NavigatorRegion, in the order registered here.
        /// </summary>
        public void Initialize()
        {
            // Create a View per Navigator pane in CommonShell
            _viewRegistry.RegisterViewWithRegion(CommonShellRegions.NavigatorRegion, typeof(AFRSimulationView));
            // Create a View per Navigator pane in CommonShell
            _viewRegistry.RegisterViewWithRegion(CommonShellRegions.NavigatorRegion, typeof(AFRRAMDataView));

            #region Register container-wide lookups

            // ShowScreen( "{Name}Screen") ==> ShowScreen<{Name}Screen>()
            _container.RegisterType<ScreenContentControl, AFRUnitScreen>(AFRUnitScreen.FactoryKey);
            // The name passed in is the key that later selects this concrete type when
            // ScreenContentControl is resolved by name.
            _container.RegisterType<ScreenContentControl, AFRFlowScreen>(AFRFlowScreen.FactoryKey);
            _container.RegisterType<ScreenContentControl, AFRWindowScreen>(AFRWindowScreen.FactoryKey);
            _container.RegisterType<ScreenContentControl, AFRRAMDataScreen>(AFRRAMDataScreen.FactoryKey);
            _container.RegisterType<ScreenContentControl, AFRResultScreen>(AFRResultScreen.FactoryKey);
            _container.RegisterType<ScreenContentControl, AFRMessageScreen>(AFRMessageScreen.FactoryKey);
            #endregion
        }
        #endregion

    }
}
