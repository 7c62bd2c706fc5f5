using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// A view shown in a host container.
    /// </summary>
    public class HostContainerContext : ViewContext
    {
        public HostContainerContext()
        {
        }

        /// <summary>
        /// A view shown in <paramref name="hostContainer"/>.
        /// </summary>
        public HostContainerContext(IHostContainer hostContainer)
        {
            HostContainer = hostContainer;
        }

        /// <summary>
        /// A view shown in <paramref name="hostContainer"/>, a host container the view events hand as an object.
        /// </summary>
        public HostContainerContext(object hostContainer)
            : this((IHostContainer)hostContainer)
        {
        }

        /// <summary>
        /// The container the view is placed in.
        /// </summary>
        public IHostContainer HostContainer { get; set; }

        public override bool IsAnimated
        {
            get { return HostContainer != null && HostContainer.IsAnimated; }
        }

        public override void Show()
        {
            if (HostContainer != null)
                HostContainer.Show();
        }
    }
}
