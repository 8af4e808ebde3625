// Stand-in for the map application's main window: the menu controls in the order of their
// registrations, the coordinate panel, the plug-ins' windows and the area that stands for the map.
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GisCore.PluginInterfaces;
using GisCore.WindowComponents;

namespace Host
{
    public class HostWindow : Window
    {
        public HostWindow(CompositionContainer container)
        {
            Title = "Mapa";
            var map = (MapStandIn)container.GetExportedValue<IMapPlugin>();
            var controlManager = (ControlManager)container.GetExportedValue<IControlManager>();

            var menu = new WrapPanel();
            foreach (var menuControl in controlManager.MenuControls.OrderBy(control => control.Registration.Path)
                                                                   .ThenBy(control => control.Registration.Index))
            {
                menu.Children.Add(menuControl.Control);
            }

            var windows = new StackPanel { Width = 220 };
            foreach (var pluginWindow in container.GetExportedValues<IPluginWindow>())
            {
                windows.Children.Add(new GroupBox { Header = pluginWindow.Title, Content = pluginWindow });
            }

            var layout = new DockPanel();
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel.SetDock(map.CoordinatePanel, Dock.Left);
            DockPanel.SetDock(windows, Dock.Right);
            layout.Children.Add(menu);
            layout.Children.Add(map.CoordinatePanel);
            layout.Children.Add(windows);
            layout.Children.Add(map.Area);
            Content = layout;
        }
    }
}
