namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// What to change in a view's context for one operation (null: keep it).
    /// </summary>
    public class ViewContextOverride
    {
        public ViewShowMode? ViewShowMode { get; set; }

        /// <summary>
        /// Style of the view's host container for the operation (null: keep it).
        /// </summary>
        public Allabex.Core.Views.Abstract.HostContainer.Style.HostContainerStyle HostContainerStyle { get; set; }

        /// <summary>
        /// Caption, icon and size of the view's frame for the operation (null: keep them).
        /// </summary>
        public Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo FrameInfo { get; set; }

        public void ApplyTo(ViewContext viewContext)
        {
            if (ViewShowMode.HasValue)
                viewContext.ViewShowMode = ViewShowMode.Value;
            var frameContext = viewContext as FrameContext;
            if (FrameInfo != null && frameContext != null)
                frameContext.FrameInfo = FrameInfo;
        }
    }
}
