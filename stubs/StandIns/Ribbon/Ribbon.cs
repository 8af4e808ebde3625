// Stand-in for the ribbon control library: written from the plug-in's callers. Each control is
// the WPF control that it behaves like, with the members that the plug-in sets.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Windows.Controls.Primitives;
using Telerik.Windows.Controls.RibbonView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}

namespace Telerik.Windows.Controls.Primitives
{
    public class ItemsControlSelector : Selector
    {
    }
}

namespace Telerik.Windows.Controls
{
    public class RadRangeBase : RangeBase
    {
        static RadRangeBase()
        {
            Xceed.Wpf.Toolkit.TextBoxTemplate.Apply(typeof(RadRangeBase), ValueProperty);
        }
    }

    public class RadNumericUpDown : RadRangeBase
    {
    }

    public class RadRibbonGallery : ItemsControlSelector
    {
    }

    /// <summary>
    /// An item of a gallery; a click selects it.
    /// </summary>
    public class RadGalleryItem : ContentControl
    {
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var gallery = ItemsControl.ItemsControlFromItemContainer(this) as Selector;
            if (gallery != null) gallery.SelectedItem = this;
        }
    }

    public class RadRibbonButton : Button
    {
        /// <summary>
        /// In this stub the images and Size are only stored and nothing draws them, unlike
        /// Telerik's ribbon button, which shows the large or small image by its size.
        /// </summary>
        public ImageSource LargeImage { get; set; }

        public ImageSource SmallImage { get; set; }

        public string Text
        {
            get { return Content as string; }
            set { Content = value; }
        }

        public ButtonSize Size { get; set; }
    }

    public class RadRibbonToggleButton : ToggleButton
    {
        public ImageSource LargeImage { get; set; }

        public ImageSource SmallImage { get; set; }

        public string Text
        {
            get { return Content as string; }
            set { Content = value; }
        }

        public ButtonSize Size { get; set; }
    }

    /// <summary>
    /// A button whose click opens its drop-down content below it.
    /// </summary>
    public class RadRibbonSplitButton : RadRibbonButton
    {
        private readonly Popup _dropDown = new Popup { StaysOpen = false };

        public UIElement DropDownContent
        {
            get { return _dropDown.Child; }
            set { _dropDown.Child = value; }
        }

        /// <summary>
        /// Any click opens the drop-down in this stub, unlike Telerik's split button, where the
        /// button part only raises Click and the arrow part opens the drop-down.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            _dropDown.PlacementTarget = this;
            _dropDown.IsOpen = true;
        }
    }

    public class RadRibbonGroup : HeaderedItemsControl
    {
        public ImageSource Icon { get; set; }
    }

    public class RadExpander : Expander
    {
    }
}
