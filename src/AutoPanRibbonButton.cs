/*
 * Registers a large toggle button in the ship group of the home ribbon tab and builds it with 16
 * and 32 pixel follow icons loaded from the plugin assembly's resources. GetRegistration supplies
 * the position, and GetRegistrationControl supplies the button itself. No click or toggle handler
 * is attached here.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using System.ComponentModel.Composition;
using GisCore;
using System.Windows.Media.Imaging;

namespace MyShipPlugin
{
    public class AutoPanRibbonButton : MenuControl
    {

        #region MenuControl

        protected override MenuControlRegistration GetRegistration()
        {
            // Index 0 in the same group path that the rotation toggle uses with index 3.
            return new MenuControlRegistration()
            {
                Path = "HomeRibbonTab/ShipGroup",
                Index = 0,
                MenuType = MenuControlType.HOME_RIBBON_BUTTON
            };
        }

        protected override System.Windows.FrameworkElement GetRegistrationControl()
        {
            // The icon URIs are relative pack paths that resolve against the MyShipPlugin
            // assembly, so the PNGs must be compiled into it as resources.
            RadRibbonToggleButton button = new RadRibbonToggleButton()
            {
                SmallImage = new BitmapImage(new System.Uri("/MyShipPlugin;component/icons/follow2_16px.png", System.UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new System.Uri("/MyShipPlugin;component/icons/follow2_32px.png", System.UriKind.RelativeOrAbsolute)),
                Size = ButtonSize.Large,
                Text = "Sledování lodě",
            };

            return button;
        }

        #endregion

    }
}
