// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System;
using System.Windows.Controls;

namespace GisCore.PluginProperties
{
    /// <summary>
    /// A plug-in's stored settings. The host loads them, then calls RaiseUpdated.
    /// </summary>
    public abstract class APluginProperties<T> where T : APluginProperties<T>
    {
        public event EventHandler Updated;

        public abstract UserControl GetControl();

        public abstract IPluginInfo GetPluginInfo();

        public void RaiseUpdated()
        {
            var handler = Updated;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
