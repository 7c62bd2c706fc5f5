namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Layout settings.
    /// </summary>
    public abstract class MonoLayoutSettings
    {
        #region Member Vars
        /// <summary>
        /// Null when the settings were created through the protected constructor.
        /// </summary>
        private readonly IMonoArrangedElement m_owner;
        #endregion Member Vars

        #region Constructor
        /// <summary>
        /// Intialize a new MonoLayoutSettings.
        /// </summary>
        protected MonoLayoutSettings()
        {

        }

        /// <summary>
        /// Binds the settings to the element they arrange; the owner cannot change afterwards.
        /// </summary>
        internal MonoLayoutSettings(IMonoArrangedElement owner)
        {
            this.m_owner = owner;
        }
        #endregion Constructor

        #region LayoutEngine

        /// <summary>
        /// Returns an instance of the layout engine used for positioning child items.
        /// </summary>
        public virtual Allabex.Core.MonoControls.Layout.MonoLayoutEngine LayoutEngine
        {
            get
            {
                // The base settings supply no engine; derived settings override this to return
                // one.
                return null;
            }
        }
        #endregion // LayoutEngine

        #region Owner

        internal IMonoArrangedElement Owner
        {
            get
            {
                return this.m_owner;
            }
        }

        #endregion Owner
    }
}
