namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Called with what a plug-in returned once it has run.
    /// </summary>
    public delegate void PluginCallBack(object result);
}
