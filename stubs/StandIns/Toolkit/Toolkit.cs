// Stand-in for the WPF toolkit's IntegerUpDown and ColorPicker: written from the plug-in's
// callers. Each shows its value in a TextBox.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static IntegerUpDown()
        {
            TextBoxTemplate.Apply(typeof(IntegerUpDown), ValueProperty);
        }

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// This stub stores FormatString and Increment but ignores them, unlike the toolkit's
        /// IntegerUpDown, which formats its text and steps its value with them.
        /// </summary>
        public string FormatString { get; set; }

        public int Increment { get; set; }
    }

    public class ColorPicker : Control
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static ColorPicker()
        {
            TextBoxTemplate.Apply(typeof(ColorPicker), SelectedColorProperty);
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
    }
}
