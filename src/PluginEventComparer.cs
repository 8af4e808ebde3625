/*
 * Treats two plugin events as equal when their Name values match, and hashes by Name alone, so
 * hashed collections key them by name.
 */
using System.Collections.Generic;
using GisCore;

namespace MyShipPlugin
{
    class PluginEventComparer : IEqualityComparer<PluginEvent>
    {
        public bool Equals(PluginEvent x, PluginEvent y) {
            return x.Name == y.Name;
        }

        public int GetHashCode(PluginEvent obj) {
            return obj.Name.GetHashCode();
        }
    }
}
