namespace Allabex.Core.Addins
{
    /// <summary>
    /// A module (add-in) of a desktop application: the application runs <see cref="InitModule"/>
    /// of each one at start-up and tells them when the navigator and the main menu open. The host
    /// finds them through the add-in manager (<see cref="AddinManager.PlatformAddinManager"/>).
    /// </summary>
#if NETFRAMEWORK
    [Mono.Addins.TypeExtensionPoint]
#endif
    public abstract class StartupExtension
    {
        protected StartupExtension()
        {
        }

        /// <summary>
        /// Identifier of the add-in the extension comes from.
        /// </summary>
        public string AddinId { get; internal set; }

        /// <summary>
        /// The extension comes from the add-in the application runs
        /// (<see cref="ApplicationContext.AddinId"/>); with no add-in named, every extension counts
        /// as the main one.
        /// </summary>
        public bool IsMainAddin
        {
            get
            {
                var context = ApplicationContext.Current;
                return context == null || string.IsNullOrEmpty(context.AddinId) || context.AddinId == AddinId;
            }
        }

        /// <summary>
        /// Registers the module's views, tasks, presenters and models.
        /// </summary>
        public virtual void InitModule()
        {
        }

        public virtual void OnNavigatorOpening()
        {
        }

        public virtual void OnNavigatorOpened()
        {
        }

        public virtual void OnNavigatorUpdated()
        {
        }

        public virtual void OnMainMenuOpened()
        {
        }
    }
}
