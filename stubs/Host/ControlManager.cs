// Stand-in for the map application's control manager: it holds every menu control of the
// composed plug-ins.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using GisCore;
using GisCore.PluginInterfaces;

namespace Host
{
    [Export(typeof(IControlManager))]
    public class ControlManager : IControlManager
    {
        [ImportMany]
        public IEnumerable<MenuControl> MenuControls { get; set; }

        public MenuControl GetMenuControl(Type type)
        {
            return MenuControls.FirstOrDefault(control => control.GetType() == type);
        }
    }
}
