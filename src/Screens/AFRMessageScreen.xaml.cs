/*
 * Screen that hosts an AFRMessagePanel under a fixed header with zooming turned off. It matches a
 * request by factory key alone, ignoring the subject, and it never replaces another screen.
 */
#region

using System.Windows;
using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Controls;
using BelneLia.Visualisation.CommonShell;
using Unity;

#endregion

namespace BelneLia.AFR.Modules.Navigation.Screens
{
    public class AFRMessageScreen : ScreenContentControl
    {
        #region Properties

        public static string FactoryKey { get { return AFRScreenFactoryKeys.AFRMessageScreenFactory; } }

        #endregion

        #region Methods

        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            // Content, header and ZoomEnabled are set before base initialization runs.
            Content = new AFRMessagePanel();
            Header = "Message Panel";
            ZoomEnabled = false;
            base.InitializeScreen(container, screenSubject, screenState);
        }

        /// <summary>
        /// Any subject, even null, is accepted as long as the key is this screen's own.
        /// </summary>
        public override bool SatisfiesScreenRequirements(string screenFactoryKey, ScreenSubject screenSubject)
        {
            return screenFactoryKey == FactoryKey;
        }

        /// <summary>
        /// Disallow downcast of CompositeScreen to AFRMessageScreen when opening additional screens
        /// </summary>
        /// <returns></returns>
        public override bool CanReplaceScreen()
        {
            return false;
        }

        #endregion
    }          
}
