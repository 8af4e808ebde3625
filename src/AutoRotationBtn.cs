/*
 * Registers a large toggle button in the ship group of the home ribbon tab and builds it with
 * autorotation icons from the plugin assembly. Its registration mirrors the follow button, except
 * that it uses index 3. No handler is attached to the toggle state here.
 */
using System;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using System.ComponentModel.Composition;
using GisCore;
using System.Windows.Media.Imaging;


namespace MyShipPlugin
{
   public class AutoRotationBtn:MenuControl
   {
       protected override MenuControlRegistration GetRegistration()
       {
           // Shares the path with the follow button, which is registered at index 0.
           return new MenuControlRegistration()
           {
               Path = "HomeRibbonTab/ShipGroup",
               Index = 3,
               MenuType = MenuControlType.HOME_RIBBON_BUTTON
           };
       }

       protected override System.Windows.FrameworkElement GetRegistrationControl()
       {
           RadRibbonToggleButton button = new RadRibbonToggleButton()
           {
               LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/autorotation_32px.png", UriKind.RelativeOrAbsolute)),
               SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/autorotation_16px.png", UriKind.RelativeOrAbsolute)),
               Size = ButtonSize.Large,
               Text = "Rotace podle kurzu"
           };

           return button;
       }
   }
}
