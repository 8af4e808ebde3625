// Stand-in for the map application's event bus: hands each event to the plug-ins registered for
// its name.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using GisCore;
using GisCore.PluginInterfaces;

namespace Host
{
    [Export(typeof(IPluginEventManager))]
    public class EventBus : IPluginEventManager
    {
        private readonly Dictionary<string, List<SinglePlugin>> _registrations = new Dictionary<string, List<SinglePlugin>>();

        public void RegisterEvent(SinglePlugin plugin, string eventName)
        {
            List<SinglePlugin> plugins;
            if (!_registrations.TryGetValue(eventName, out plugins))
            {
                _registrations[eventName] = plugins = new List<SinglePlugin>();
            }
            plugins.Add(plugin);
        }

        public void RaiseEvent(IPluginInfo sender, PluginEvent e)
        {
            List<SinglePlugin> plugins;
            if (!_registrations.TryGetValue(e.Name, out plugins)) return;
            foreach (var plugin in plugins)
            {
                plugin.NotifyEvent(sender, e);
            }
        }
    }
}
