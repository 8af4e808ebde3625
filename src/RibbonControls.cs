/*
 * Three ribbon menu controls for the host's map application: an empty group, a row of map
 * navigation buttons and a ship settings split button. Each control returns a
 * MenuControlRegistration from GetRegistration, giving the ribbon path and index where it goes,
 * and builds its WPF element in GetRegistrationControl. The buttons and inputs built there are
 * stored in public properties so other code can attach commands and bindings. Those properties
 * stay null until GetRegistrationControl has run, and each later call replaces them with new
 * controls. The two controls under the group register with the path HomeRibbonTab/ShipGroup, at
 * indexes 1 and 5.
 */
using System;
using System.Windows;
using GisCore;
using Telerik.Windows.Controls;
using Xceed.Wpf.Toolkit;
using IntegerUpDown = Xceed.Wpf.Toolkit.IntegerUpDown;
using RadRibbonButton = Telerik.Windows.Controls.RadRibbonButton;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ColorPicker = Xceed.Wpf.Toolkit.ColorPicker;

namespace MyShipPlugin
{
    /// <summary>
    /// An empty ribbon group placed on the home tab at index 0; no children are added to it here.
    /// </summary>
    public class ShipGroup : MenuControl
    {
        protected override MenuControlRegistration GetRegistration()
        {
            return
                new MenuControlRegistration { Path = "HomeRibbonTab", Index = 0, MenuType = MenuControlType.RIBBON };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            // Name comes from the class, so it is "ShipGroup", the same text as the last segment
            // of the Path the other two controls register with; renaming the class changes this
            // name.
            var group = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Loď",
                Icon = null
            };

            return group;
        }
    }

    public class MapNavigationPanel : MenuControl
    {
        public RadRibbonButton CenterBtn { get; set; }

        public RadRibbonButton ZoomInBtn { get; set; }

        public RadRibbonButton ZoomOutBtn { get; set; }

        #region Registration

        protected override MenuControlRegistration GetRegistration()
        {
            return
                new MenuControlRegistration
                {
                    Path = "HomeRibbonTab/ShipGroup",
                    Index = 1,
                    MenuType = MenuControlType.RIBBON
                };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var outerPanel = new StackPanel { Orientation = Orientation.Vertical };

            CenterBtn = new RadRibbonButton()
            {
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-ship.png", UriKind.RelativeOrAbsolute)),
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-center_16px.png", UriKind.RelativeOrAbsolute)),
                Text = "Centrovat",
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large
            };
            // The button passes itself as its command parameter, so a command attached later
            // receives the button rather than a number, as the zoom buttons give.
            CenterBtn.CommandParameter = CenterBtn;

            ZoomInBtn = new RadRibbonButton()
            {
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-in_16px.png", UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-in_32.png", UriKind.RelativeOrAbsolute)),
                Text = "Přiblížit",
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large
            };
            // A fixed parameter for whatever command is later attached to this button; ZoomOutBtn
            // carries 2.0 instead.
            ZoomInBtn.CommandParameter = 0.5;

            ZoomOutBtn = new RadRibbonButton()
            {
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-out_16px.png", UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-out_32.png", UriKind.RelativeOrAbsolute)),
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                Text = "Oddálit"
            };
            ZoomOutBtn.CommandParameter = 2.0;


            panel.Children.Add(outerPanel);
            panel.Children.Add(CenterBtn);
            panel.Children.Add(ZoomInBtn);
            panel.Children.Add(ZoomOutBtn);
            return panel;
        }

        #endregion Registration



    }

    /// <summary>
    /// The gallery items are made once, in the constructor; the inputs and the gallery itself are
    /// made in GetRegistrationControl.
    /// </summary>
    public class BasemapSettings : MenuControl
    {
        public IntegerUpDown FixRangeRingNumeric
        {
            get;
            set;
        }

        public ColorPicker FixRangeColorPicker
        {
            get;
            set;
        }

        public RadNumericUpDown OpacityNumeric
        {
            get;
            set;
        }

        public RadRibbonGallery ShipShapeGallery
        {
            get;
            set;
        }

        public RadNumericUpDown OwnShipScreenPositionPercentageUpDown
        {
            get;
            set;
        }

        /// <summary>
        /// Five items at indexes 0 to 4 carry Tag values 1 to 5, so picking the first shape reports
        /// 1, not 0.
        /// </summary>
        Telerik.Windows.Controls.RadGalleryItem[] _shipGalleryItems;

        public BasemapSettings()
        {
            _shipGalleryItems = new RadGalleryItem[5];
            // Each item gets a new Image because a WPF element can have only one parent; only the
            // variable is reused.
            Image image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT1.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[0] = new RadGalleryItem()
            {
                Content = image,
                Tag = 1,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT2.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[1] = new RadGalleryItem()
            {
                Content = image,
                Tag = 2,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT3.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[2] = new RadGalleryItem()
            {
                Content = image,
                Tag = 3,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT4.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[3] = new RadGalleryItem()
            {
                Content = image,
                Tag = 4,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT5.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[4] = new RadGalleryItem()
            {
                Content = image,
                Tag = 5,
                Width = 40
            };
        }

        #region Registration

        protected override MenuControlRegistration GetRegistration()
        {
            return
                new MenuControlRegistration
                {
                    Path = "HomeRibbonTab/ShipGroup",
                    Index = 5,
                    MenuType = MenuControlType.RIBBON
                };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var settingsButton = new RadRibbonSplitButton()
            {
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/settings2_16x16.png", UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/settings32.png", UriKind.RelativeOrAbsolute)),
                Text = "Loď",
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                ToolTip = "Nastavení parametru lodě"
            };

            StackPanel sp = new StackPanel();

            // The controls are added to this panel after it becomes the drop-down content: the
            // three range ring controls, the position box and the ship gallery.
            settingsButton.DropDownContent = sp;

            // No Minimum or Maximum is set, so the radius is bounded only by int. The arrows step
            // by 10, and N0 shows a whole number with the culture's group separators.
            FixRangeRingNumeric = new IntegerUpDown()
            {
                FormatString = "N0",
                Increment = 10,
                ToolTip = "Poloměr kružnice dosahu v metrech"
            };

            FixRangeColorPicker = new ColorPicker
            {
                ToolTip = "Barva okraje kružnice dosahu",
                Margin = new Thickness(2)
            };

            // The arrows move the opacity between 0.1 and 1 in steps of 0.1.
            OpacityNumeric = new RadNumericUpDown()
            {
                Maximum = 1,
                Minimum = 0.1,
                SmallChange = 0.1,
                Margin = new Thickness(2),
                ToolTip = "Průhlednost kružnice dosahu"
            };
            sp.Children.Add(FixRangeRingNumeric);
            sp.Children.Add(FixRangeColorPicker);
            sp.Children.Add(OpacityNumeric);
           
            
            // The heading is added just before the position box, so it shows directly above it in
            // the vertical panel.
            sp.Children.Add(new TextBlock { Text = "Umístění lodi na obrazovce", Margin = new Thickness(2), FontWeight = System.Windows.FontWeights.Bold });
            // This is a fraction of the screen height measured from the top. From 0, arrow steps
            // of 0.1 give eleven positions up to 1.
            OwnShipScreenPositionPercentageUpDown = new RadNumericUpDown() 
            { 
                ToolTip = "Umístění lodi na obrazovce. (0.0 = nahoře, 0.5 = uprostřed, 1 = dole)",
                Minimum = 0,
                Maximum = 1,
                SmallChange = 0.1,
                Margin = new Thickness(2)
            };

            sp.Children.Add(OwnShipScreenPositionPercentageUpDown);
            // With SelectedValuePath set to Tag, SelectedValue is the chosen item's Tag, an int
            // from 1 to 5. Every call builds a new gallery, but all of them use the one items
            // array.
            ShipShapeGallery = new Telerik.Windows.Controls.RadRibbonGallery()
            {
                Name = "shipShapeGallery",
                SelectedValuePath = "Tag",
                ItemsSource = _shipGalleryItems
            };

            sp.Children.Add(ShipShapeGallery);
            // The split button is returned, and the panel is reachable only as its drop-down
            // content.
            return settingsButton;
        }

        #endregion Registration
    }
}
