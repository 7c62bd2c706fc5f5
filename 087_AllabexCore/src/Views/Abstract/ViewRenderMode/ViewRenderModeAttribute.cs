using System;

namespace Allabex.Core.Views.Abstract.ViewRenderMode
{
    /// <summary>
    /// How the views of the class are put in their frames.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ViewRenderModeAttribute : Attribute
    {
        public ViewRenderModeAttribute(ViewRenderMode renderMode)
        {
            RenderMode = renderMode;
        }

        public ViewRenderMode RenderMode { get; private set; }
    }
}
