/*
 * Navigator tree node that draws non-leaf nodes as folders whose icon follows their expanded
 * state. Opening its screen is refused with a warning while review mode is on. Otherwise the
 * screen opens with activate-existing reuse as the default, and never in a new tab.
 */
#region

using BelneLia.AFR.Infrastructure;
using BelneLia.AFR.Infrastructure.Helpers;
using BelneLia.AFR.Resources.Localization;
using BelneLia.Visualisation.CommonImages;
using BelneLia.Visualisation.CommonShell;
#endregion

namespace BelneLia.AFR.Modules.Navigation
{
    public class AFRTreeNodePresenter : SimpleNavigatorTreeNode
    {
        #region Properties

        public bool IsLeafNode { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The parameter defaults to true, so a node built without arguments is a leaf with no
        /// image; only non-leaf nodes start with the closed-folder icon.
        /// </summary>
        public AFRTreeNodePresenter(bool isEndNode = true)
        {
            IsLeafNode = isEndNode;
            Image = IsLeafNode ? null : CommonImages.Instance.FolderClosedCyan_16;
        }

        #endregion

        #region Event Handlers

        protected override void OnIsExpandedChanged()
        {
            base.OnIsExpandedChanged();
            // Leaf nodes keep their null image, so only folder nodes switch between the open and
            // closed icons.
            if (IsLeafNode)
            {
                return;
            }

            Image = IsExpanded ? CommonImages.Instance.FolderOpenCyan_16 : CommonImages.Instance.FolderClosedCyan_16;
        }

        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            // NotInReviewMode being false means review is active, so the user gets a warning and
            // no screen opens.
            if (!AddFlowHelper.NotInReviewMode)
            {
                System.Windows.MessageBox.Show(BelneLia.AFR.Resources.Localization.Navigation.msg_InReview, AFRVersionInfo.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }
            // A ReuseExisting value the caller set is kept. Only null options or an unset value
            // get ActivateExistingScreen, so clicking again brings the open screen forward instead
            // of adding a second one.
            if (options == null)
            {
                options = new ShowScreenOptions { ReuseExisting = ShowScreenReuseOptions.ActivateExistingScreen };
            }
            else if (!options.ReuseExisting.HasValue)
            {
                options.ReuseExisting = ShowScreenReuseOptions.ActivateExistingScreen;
            }
            base.InternalExecuteShowScreen(options);
        }

        public override bool CanShowScreenInNewTab()
        {
            return false;
        }

        #endregion
    }
}
