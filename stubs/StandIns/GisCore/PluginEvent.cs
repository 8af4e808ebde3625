// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System;
using System.Collections.Generic;

namespace GisCore
{
    /// <summary>
    /// An event on the host's event bus: a name and its named values.
    /// </summary>
    public class PluginEvent
    {
        public PluginEvent(string name)
        {
            Name = name;
            Data = new Dictionary<string, object>();
        }

        public string Name { get; private set; }

        public Dictionary<string, object> Data { get; private set; }
    }

    public class PluginEventException : Exception
    {
        public PluginEventException(string message) : base(message)
        {
        }
    }
}
