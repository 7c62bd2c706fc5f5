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

        public void ApplyTo(ViewContext viewContext)
        {
            if (ViewShowMode.HasValue)
                viewContext.ViewShowMode = ViewShowMode.Value;
        }
    }
}
