// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System;
using System.ComponentModel.Composition;
using GisCore.PluginInterfaces;

namespace GisCore
{
    /// <summary>
    /// What the host knows of a plug-in or window that takes part in the event bus.
    /// </summary>
    public interface IPluginInfo
    {
        string Title { get; }
    }

    /// <summary>
    /// A plug-in that the host composes once, notifies of the events it registered for, and
    /// tells when the application is ready.
    /// </summary>
    public abstract class SinglePlugin : IPluginInfo, IPartImportsSatisfiedNotification, IDisposable
    {
        [Import]
        protected IPluginEventManager _eventManager;

        public abstract string Title { get; }

        public abstract void OnImportsSatisfied();

        public abstract void NotifyEvent(IPluginInfo sender, PluginEvent e);

        public abstract void Initialized();

        public void Dispose()
        {
            Dispose(true);
        }

        protected abstract void Dispose(bool disposing);
    }
}
