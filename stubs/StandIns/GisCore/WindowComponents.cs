// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
namespace GisCore.WindowComponents
{
    /// <summary>
    /// A window that a plug-in shows in the host; its title is what the host shows above it.
    /// </summary>
    public interface IPluginWindow : IWindowInfo
    {
    }

    public interface IWindowInfo : IPluginInfo
    {
    }

    public interface IWindow
    {
    }
}
