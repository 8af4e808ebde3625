// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System.ComponentModel.Composition;
using System.Windows;

namespace GisCore
{
    public enum MenuControlType
    {
        RIBBON,
        HOME_RIBBON_BUTTON
    }

    /// <summary>
    /// Where the host puts a menu control: the ribbon path and the position within it.
    /// </summary>
    public class MenuControlRegistration
    {
        public string Path { get; set; }

        public int Index { get; set; }

        public MenuControlType MenuType { get; set; }
    }

    /// <summary>
    /// A control that a plug-in adds to the host's menu. Every subclass is a MEF export of this type.
    /// </summary>
    [InheritedExport]
    public abstract class MenuControl
    {
        private FrameworkElement _control;

        /// <summary>
        /// The control, made on first use and kept.
        /// </summary>
        public FrameworkElement Control
        {
            get { return _control ?? (_control = GetRegistrationControl()); }
        }

        public MenuControlRegistration Registration
        {
            get { return GetRegistration(); }
        }

        protected abstract MenuControlRegistration GetRegistration();

        protected abstract FrameworkElement GetRegistrationControl();
    }
}
