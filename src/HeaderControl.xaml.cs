/*
 * Exported header control whose bindings use the imported HeaderControlModel. MEF sets that field
 * after the constructor, so the DataContext is assigned in OnImportsSatisfied rather than after
 * InitializeComponent.
 */
using System.ComponentModel.Composition;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GisCore;

namespace MyShipPlugin
{
    [Export]
    public partial class HeaderControl : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private HeaderControlModel _headerControlModel;

        public HeaderControl()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = _headerControlModel;
        }
    }
}
