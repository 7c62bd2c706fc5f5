/*
 * Provides a base component that keeps its event handlers in a lazily created dictionary, plus a
 * manager component that holds shared appearance and state settings for a group of controls. Every
 * manager setter except Cursor's returns early when the value is unchanged. Otherwise it stores
 * the new value, pushes it to the controls through one of four abstract hooks, and reports the
 * affected property ids. The flat-mode and OS-theme settings are tri-state, and each is cached as
 * a resolved byte that is cleared when the setting changes or when the application style changes.
 * Managed controls and container controls bind to a manager once and cannot be moved to another.
 */
using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    public abstract class MonoComponentBase : Component
    {
        /// <summary>
        /// Handlers live in the Events dictionary under a static key rather than in a delegate
        /// field, so nothing is allocated until a handler is added.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { Events.AddHandler(EVENT_PROPERTYCHANGED, value); }
            remove { Events.RemoveHandler(EVENT_PROPERTYCHANGED, value); }
        }

        /// <summary>
        /// Created on first access with capacity 8 and then reused. Add and remove both go through
        /// this getter, so even a remove before any add creates the dictionary.
        /// </summary>
        protected EventHandlerDictionary Events
        {
            get
            {
                if (m_events == null)
                    m_events = new EventHandlerDictionary(8);

                return m_events;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void NotifyPropChange(Enum propId)
        {
            NotifyPropChange(propId, null);
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void NotifyPropChange(Enum propId, PropChangeInfo trigger)
        {

        }

        /// <summary>
        /// The key works only by reference identity, and one instance is shared by all components.
        /// </summary>
        private static readonly object EVENT_PROPERTYCHANGED = new object();

        private EventHandlerDictionary m_events;
    }
    public abstract class MonoStylableComponent : MonoComponentBase
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            base.Dispose(disposing);
        }

    }
    /// <summary>
    /// Subclasses implement the four abstract hooks that carry setting changes out to the controls
    /// they manage.
    /// </summary>
    public abstract class MonoComponentControlManagerBase : MonoStylableComponent
    {

        /// <summary>
        /// This is a plain flag rather than a counter. Nested BeginUpdate calls are not counted, so
        /// the first EndUpdate clears it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsUpdating
        {
            get { return this.updating; }
        }
        [DefaultValue(MonoDefaultableBoolean.Default)]
        public MonoDefaultableBoolean UseFlatMode
        {
            get { return this.useFlatMode; }
            set
            {
                if (value != this.useFlatMode)
                {
                    this.useFlatMode = value;
                    // Clearing the cache makes the next UseFlatModeResolved read recompute from
                    // the new value.
                    this.useFlatModeResolved = ResolvedValueUnset;

                    // Flat mode dirties child elements, whereas the OS-theme and alpha settings
                    // invalidate controls.
                    DirtyChildElements();
                    // Both ids are reported because the resolved flag derived from this setting
                    // changes too.
                    NotifyPropChange(MonoControlPropIds.UseFlatMode);
                    NotifyPropChange(MonoControlPropIds.FlatMode);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseFlatModeResolved
        {
            get
            {
                // The cache is resolved on first read after it was cleared.
                if (this.useFlatModeResolved == ResolvedValueUnset)
                {
                    // Only an explicit True resolves to 1, so flat mode is opt-in. For example,
                    // Default stores 0 and the getter returns false.
                    this.useFlatModeResolved = (byte)(this.useFlatMode == MonoDefaultableBoolean.True ? 1 : 0);
                }

                // Only the value 1 counts as true.
                return useFlatModeResolved == 1;
            }
        }

        [DefaultValue(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("The 'SupportThemes' property has been deprecated to support application styling. Use the 'UseOsThemes' property instead.")]
        public bool SupportThemes
        {
            // The getter returns true unless UseOsThemes is False. The setter maps true to Default
            // and false to False, so after UseOsThemes = True, setting SupportThemes = true
            // changes it to Default.
            get { return UseOsThemes != MonoDefaultableBoolean.False; }
            set { UseOsThemes = value ? MonoDefaultableBoolean.Default : MonoDefaultableBoolean.False; }
        }

        [DefaultValue(MonoDefaultableBoolean.Default)]
        public MonoDefaultableBoolean UseOsThemes
        {
            get { return this.useOsThemes; }
            set
            {
                if (value != this.useOsThemes)
                {
                    this.useOsThemes = value;
                    this.useOsThemesResolved = ResolvedValueUnset;

                    InvalidateControls();
                    NotifyPropChange(MonoControlPropIds.UseOsThemes);
                    NotifyPropChange(MonoControlPropIds.SupportThemes);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseOsThemesResolved
        {
            get
            {
                if (this.useOsThemesResolved == ResolvedValueUnset)
                {
                    // This is the reverse of flat mode: anything but an explicit False resolves to
                    // 1, so Default means themes are used.
                    this.useOsThemesResolved = (byte)(this.useOsThemes != MonoDefaultableBoolean.False ? 1 : 0);
                }

                return useOsThemesResolved == 1;
            }
        }

        /// <summary>
        /// The setter has no change check, invalidation or notification. ShouldSerializeCursor and
        /// ResetCursor pair with this property for designer persistence and reset.
        /// </summary>
        public MonoCursor Cursor
        {
            get { return this.cursor; }
            set { this.cursor = value; }
        }

        public virtual bool AlphaBlendEnabled
        {
            get { return this.alphaBlendEnabled; }
            set
            {
                if (this.alphaBlendEnabled != value)
                {
                    this.alphaBlendEnabled = value;
                    // Enabling forces Optimized and disabling forces Disabled, overwriting any
                    // mode set through MonoAlphaBlendMode. Setting the mode directly leaves
                    // alphaBlendEnabled untouched.
                    if (value) this.alphaBlendMode = MonoAlphaBlendMode.Optimized;
                    else this.alphaBlendMode = MonoAlphaBlendMode.Disabled;

                    InvalidateControls();
                    NotifyPropChange(MonoControlPropIds.AlphaBlendEnabled);
                }
            }
        }

        public MonoAlphaBlendMode MonoAlphaBlendMode
        {
            get { return this.alphaBlendMode; }
            set
            {
                if (this.alphaBlendMode == value) return;
                this.alphaBlendMode = value;

                InvalidateControls();
                NotifyPropChange(MonoControlPropIds.AlphaBlendMode);
            }
        }


        public virtual bool Visible
        {
            get { return this.visible; }
            set
            {
                if (value == this.visible) return;
                this.visible = value;

                // The field is updated first, so the hook sees the new value.
                ChangeControlsVisibleState();
                NotifyPropChange(MonoComponentPropIds.Visible);
            }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                if (value == this.enabled) return;
                this.enabled = value;

                ChangeControlsEnabledState();
                NotifyPropChange(MonoComponentPropIds.Enabled);
            }
        }

        protected abstract void InvalidateControls();

        protected abstract void DirtyChildElements();

        protected abstract void ChangeControlsVisibleState();

        protected abstract void ChangeControlsEnabledState();

        /// <summary>
        /// Returns the manager itself when a subclass implements IMonoSelectionManager, otherwise
        /// null. Override this to supply a separate selection manager.
        /// </summary>
        protected virtual IMonoSelectionManager GetSelectionManager()
        {
            if (this is IMonoSelectionManager)
                return (IMonoSelectionManager)this;

            return null;
        }

        public virtual void BeginUpdate()
        {
            this.updating = true;
        }

        /// <summary>
        /// Invalidates by default; call EndUpdate(false) to only clear the flag.
        /// </summary>
        public void EndUpdate()
        {
            EndUpdate(true);
        }

        public virtual void EndUpdate(bool invalidate)
        {
            this.updating = false;
            if (invalidate)
                InvalidateControls();
        }

        /// <summary>
        /// Called by the Owner setters of both managed control bases when a control takes this
        /// manager as owner, before that control's OwnerChanged runs.
        /// </summary>
        protected internal virtual void ManagedControlInitialized(MonoControl control)
        {

        }

        /// <summary>
        /// Both caches are cleared so they re-resolve on their next read, then the controls
        /// repaint. No property change is reported.
        /// </summary>
        internal void OnAppStyleChanged()
        {
            this.useFlatModeResolved = ResolvedValueUnset;
            this.useOsThemesResolved = ResolvedValueUnset;

            InvalidateControls();
        }

        private bool updating = false;

        /// <summary>
        /// The defaults agree with each other: blending is enabled with the Optimized mode.
        /// </summary>
        private bool alphaBlendEnabled = true;
        private bool visible = true;
        private MonoCursor cursor = MonoCursors.Default;
        private static readonly object EVENT_MOUSEENTERELEMENT = new object();
        private static readonly object EVENT_MOUSELEAVEELEMENT = new object();
        private bool enabled = true;
        private MonoAlphaBlendMode alphaBlendMode = MonoAlphaBlendMode.Optimized;
        private MonoDefaultableBoolean useOsThemes;
        private MonoDefaultableBoolean useFlatMode;
        private byte useOsThemesResolved = ResolvedValueUnset;
        private byte useFlatModeResolved = ResolvedValueUnset;
        /// <summary>
        /// Marks a cached resolved flag as not yet computed. The getters resolve it on their next
        /// read and treat 1 as true.
        /// </summary>
        private const byte ResolvedValueUnset = 0xff;

        /// <summary>
        /// This follows the designer ShouldSerialize convention, so Cursor is persisted only when
        /// it differs from MonoCursors.Default.
        /// </summary>
        protected bool ShouldSerializeCursor()
        {
            return this.cursor != MonoCursors.Default;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]

        public void ResetCursor()
        {
            Cursor = MonoCursors.Default;
        }
    }

    public abstract class ManagedControlBase : MonoControl
    {
        protected ManagedControlBase()
        {

        }
        /// <summary>
        /// While an owner is set, the owner's cursor wins and the locally stored value is ignored.
        /// Because the owner cannot be cleared, a value set after binding is never returned by this
        /// getter.
        /// </summary>
        public override MonoCursor Cursor
        {
            get
            {
                if (this.owner != null)
                    return this.owner.Cursor;

                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DefaultValue(null)]
        public MonoComponentControlManagerBase Owner
        {
            get { return this.owner; }
            set
            {
                // The owner can be assigned only once. Going from null to A works and A to A is a
                // no-op, but A to B or A to null throws NotSupportedException.
                if (this.owner != null && value != this.owner)
                    throw new NotSupportedException();

                if (this.owner == value)
                    return;

                this.owner = value;

                // The manager is told about the control before OwnerChanged, so subclass code in
                // OwnerChanged can rely on the manager having seen it.
                if (this.owner != null)
                    this.owner.ManagedControlInitialized(this);

                // Runs only when the owner actually changed, which in practice means the first
                // binding.
                OwnerChanged();
            }
        }

        /// <summary>
        /// The delegate is created on first read and cached, so every read returns the same
        /// instance for subscribing and unsubscribing.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                if (this.subObjectPropChangeHandler == null)
                    this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(OnSubObjectPropChanged);

                return this.subObjectPropChangeHandler;
            }
        }

        protected virtual void OwnerChanged()
        {

        }
        /// <summary>
        /// Override this to react to changes in sub-objects subscribed through
        /// SubObjectPropChangeHandler.
        /// </summary>
        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChange)
        {

        }
        private MonoComponentControlManagerBase owner = null;
        private SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;
    }



    /// <summary>
    /// This is the container counterpart, with the same one-time owner binding and cached handler.
    /// It does not override Cursor, so a container keeps its own cursor rather than following the
    /// owner's.
    /// </summary>
    public abstract class ManagedContainerControlBase : MonoContainerControl
    {
        protected ManagedContainerControlBase()
        {

        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DefaultValue(null)]
        public MonoComponentControlManagerBase Owner
        {
            get { return this.owner; }
            set
            {
                // Same rule as the control variant: after the first binding, any different value,
                // including null, throws.
                if (this.owner != null && value != this.owner)
                    throw new NotSupportedException();

                if (this.owner == value)
                    return;

                this.owner = value;

                // Notifies the manager before OwnerChanged, in the same order as the control
                // variant.
                if (this.owner != null)
                    this.owner.ManagedControlInitialized(this);

                OwnerChanged();
            }
        }

        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                // The handler is created lazily and cached, so subscribing and unsubscribing use
                // one instance.
                if (this.subObjectPropChangeHandler == null)
                    this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(OnSubObjectPropChanged);

                return this.subObjectPropChangeHandler;
            }
        }

        protected virtual void OwnerChanged()
        {

        }
        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChange)
        {

        }
        private MonoComponentControlManagerBase owner = null;
        private SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;
    }
}
