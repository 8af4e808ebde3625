// Part of the stand-ins for the outside control libraries: the plainest look of a control that
// edits one value, a TextBox bound two-way to that value.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit
{
    internal static class TextBoxTemplate
    {
        public static void Apply(Type owner, DependencyProperty value)
        {
            var textBox = new FrameworkElementFactory(typeof(TextBox));
            textBox.SetBinding(TextBox.TextProperty, new Binding(value.Name)
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay
            });
            Control.TemplateProperty.OverrideMetadata(owner,
                new FrameworkPropertyMetadata(new ControlTemplate(owner) { VisualTree = textBox }));
        }
    }
}
