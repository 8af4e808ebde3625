// Stand-in for the map application: composes the plug-in with MEF as the application does, sets
// it going and sends it one GPS position.
using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using GisCore;
using GisCore.PluginInterfaces;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new Application();
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(MyShipPlugin.MyShipPlugin).Assembly),
                                               new AssemblyCatalog(typeof(Program).Assembly));
            using (var container = new CompositionContainer(catalog))
            {
                var plugin = container.GetExportedValue<MyShipPlugin.MyShipPlugin>();
                // The window makes the menu controls, which the settings and Initialized bind to.
                var window = new HostWindow(container);

                // The application has loaded the plug-in's settings.
                container.GetExportedValue<MyShipPlugin.MyShipProperties>().RaiseUpdated();
                plugin.Initialized();

                var position = new PluginEvent("gps:position");
                position.Data["fix"] = true;
                position.Data["latitude"] = 50.0875;
                position.Data["longitude"] = 14.4140;
                position.Data["course"] = 30.0;
                position.Data["speed"] = 5.0;
                position.Data["gpstime"] = DateTime.UtcNow;
                position.Data["systemtime"] = DateTime.Now;
                container.GetExportedValue<IPluginEventManager>().RaiseEvent(null, position);

                application.Run(window);
            }
        }
    }
}
