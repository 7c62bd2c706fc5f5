/*
 * Stores the header appearance of an explorer bar group and reports changes to it. A holder for
 * the appearance is created the first time the property is read or written. The holder's own
 * change events are passed up through OnSubObjectPropChanged as a HeaderAppearance change. The
 * settings object that owns this instance is set by the public constructor, or later by Initialize
 * when the internal parameterless constructor is used.
 */
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
	/// Defines the appearance of the <see cref="MonoExplorerBarGroup"/> header.
	/// </summary>
	public class MonoExplorerBarGroupAppearances : SubObjectBase
	{
        /// <summary>
        /// Stays null until HeaderAppearance is first read or written. Until then
        /// HasHeaderAppearance is false and ResetHeaderAppearance does nothing.
        /// </summary>
        private MonoAppearanceHolder m_headerAppearanceHolder;
        /// <summary>
        /// Null after the internal constructor until Initialize runs. ExplorerBar then returns
        /// null.
        /// </summary>
        private MonoExplorerBarGroupSettings m_groupSettings;

        /// <summary>
        /// Intializes a new instance of the <see cref="MonoExplorerBarGroupAppearances"/> class. 
        /// </summary>
        internal MonoExplorerBarGroupAppearances()
        { }

        public MonoExplorerBarGroupAppearances(MonoExplorerBarGroupSettings groupSettings)
        {
            m_groupSettings = groupSettings;
        }

        public MonoAppearanceBase HeaderAppearance
        {
            get
            {
                // Reading the property creates the holder and subscribes to it.
                // HasHeaderAppearance can still be false afterwards, because it also checks the
                // holder's HasAppearance.
                if (m_headerAppearanceHolder == null)
                {
                    m_headerAppearanceHolder = new MonoAppearanceHolder();
                    m_headerAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
                }

                return m_headerAppearanceHolder.Appearance;
            }
            set
            {
                // The object casts force a reference comparison. Assigning the instance already
                // held is skipped and raises no HeaderAppearance notification.
                if (m_headerAppearanceHolder == null ||
                    !m_headerAppearanceHolder.HasAppearance ||
                    (object)value != (object)m_headerAppearanceHolder.Appearance)
                {
                    if (m_headerAppearanceHolder == null)
                    {
                        m_headerAppearanceHolder = new MonoAppearanceHolder();
                        // The subscription is added only when the holder is created, so each
                        // holder is subscribed once.
                        m_headerAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
                    }

                    m_headerAppearanceHolder.Appearance = value;

                    NotifyPropChange(PropertyIds.HeaderAppearance);
                }
            }
        }

        public bool HasHeaderAppearance
        {
            get
            {
                return (m_headerAppearanceHolder != null && m_headerAppearanceHolder.HasAppearance);
            }
        }

        internal MonoExplorerBarGroupSettings GroupSettings{  get { return m_groupSettings; } }

        internal MonoExplorerBarGroup Group{ get { return GroupSettings.Group; } }
        internal MonoExplorerBar ExplorerBar { get { return m_groupSettings == null ? null : m_groupSettings.ExplorerBar; } }

        #region Base class overrides
        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
            // Only changes whose source is the holder's root appearance are forwarded, with the
            // original change attached. Any other source triggers Debug.Fail.
            if (HasHeaderAppearance && m_headerAppearanceHolder.RootAppearance == propChange.Source)
                NotifyPropChange(PropertyIds.HeaderAppearance, propChange);
            else
                System.Diagnostics.Debug.Fail("Unknown sub object");
        }

        public override string ToString()
        {
            return string.Empty;
        }
        #endregion

        #region Methods
        public void ResetHeaderAppearance()
        {
            // When no appearance was ever set, no reset happens and no notification is raised.
            if (HasHeaderAppearance)
            {
                m_headerAppearanceHolder.Reset();
                NotifyPropChange(PropertyIds.HeaderAppearance);
            }
        }

        /// <summary>
        /// Restores all appearance settings to their default values.
        /// </summary>
        public virtual void Reset()
        {
            // The header appearance is reset first and the tag second. ResetTag comes from the
            // base class.
            ResetHeaderAppearance();
            ResetTag();
        }

        internal void Initialize(MonoExplorerBarGroupSettings groupSettings)
        {
            m_groupSettings = groupSettings;
        }
        #endregion //Methods

          
    }

    

}
