using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Abstract class that must be implemented by editors that are embeddable
    /// inside a <see cref="MonoUIElement">ui element</see> or a hosting object.
    /// </summary>
    public abstract class MonoEmbeddableEditorBase : SubObjectBase
    {
        private MonoUIElement editModeElement;
        private bool editValueChanged;
        private bool inEditMode;
        private bool droppedDown;

        private EventHandler valueChangedDelegate;
        private System.ComponentModel.CancelEventHandler beforeEnterEditModeDelegate;
        private EventHandler afterEnterEditModeDelegate;
        private BeforeExitEditModeEventHandler beforeExitEditModeDelegate;
        private EventHandler afterExitEditModeDelegate;
        private MonoKeyEventHandler keyDownDelegate;
        private MonoKeyPressEventHandler keyPressDelegate;
        private MonoKeyEventHandler keyUpDelegate;
        private EventHandler selectedChangedDelegate;
        private System.ComponentModel.CancelEventHandler beforeDropDownDelegate;
        private EventHandler afterDropDownDelegate;
        private EventHandler afterCloseUpDelegate;

        // we need this to store editors state from other owners besides the grid
        private object defaultOwner;
        private bool isInCloseUp;

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public static MonoControlBase pendingCanceledEditModeControl;

        private string editorSharedObjectName;

        // boolean that determines whether the editor is inside OnBeforeEnterEditMode
        //
        internal bool isInOnBeforeEnterEditMode;

        private object dataFilter;

        internal DataFilterCache dfCache;

        private object editorValue;

        #region Object Methods

        #region EmbeddableEditorControlConverter Class

        /// <summary>
        /// Class that returns a list of allowable controls for a particular embeddable editor
        /// </summary>
        public class EmbeddableEditorControlConverter : System.ComponentModel.ReferenceConverter
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="EmbeddableEditorControlConverter"/> class.
            /// </summary>
            /// <param name="type">The type.</param>
            public EmbeddableEditorControlConverter(Type type)
                : base(type)
            {
            }

            /// <summary>
            /// No value is allowed.
            /// </summary>
            /// <param name="context">Provides a format context.</param>
            /// <param name="value">The value.</param>
            /// <returns>Always false.</returns>
            protected override bool IsValueAllowed(System.ComponentModel.ITypeDescriptorContext context, object value)
            {
                // This converter rejects every candidate, so no reference value is ever offered.
                return false;
            }
        }

        #endregion EmbeddableEditorControlConverter Class

        #endregion Object Methods

        #region Constructors

        #region DataFilterCache
        // Caching variables for the data filter conversions, one entry per conversion direction.
        // 
        internal class DataFilterCache
        {
            /// <summary>
            /// One slot per conversion direction. Every array here is indexed by the integer value
            /// of MonoConversionDirection, so those values must stay within 0 to 3.
            /// </summary>
            private const int DirectionCount = 4;

            private static object EmptyObject;

            #region Private Variables

            // Did user implement a data filter that can convert this direction?
            public MonoDefaultableBoolean[] CanHandle;

            // Last value converted - return this if sourceValue is same as last time
            public object[] LastSourceValue;

            // Last converted value for each direction.
            public object[] LastConvertedValue;
            // Store whether the conversion was valid for each direction.
            public bool[] LastIsValid;

            #endregion Private Variables

            #region Constructor

            static DataFilterCache()
            {
                DataFilterCache.EmptyObject = new object();
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public DataFilterCache()
            {
                // CanHandle's MonoDefaultableBoolean.Default
                //
                this.CanHandle = new MonoDefaultableBoolean[DirectionCount];

                // create the arrays for the last source and destination
                //
                this.LastSourceValue = new object[DirectionCount];
                this.LastConvertedValue = new object[DirectionCount];
                this.LastIsValid = new bool[DirectionCount];

                for (int j = 0; j < DirectionCount; j++)
                {
                    // A private sentinel rather than null marks "nothing converted yet". This lets
                    // a real null source value still be cached and matched.
                    this.LastSourceValue[j] = EmptyObject;
                    this.LastConvertedValue[j] = EmptyObject;
                }
            }
            #endregion Constructor
        }

        #endregion DataFilterCache

        private bool isExitingEditMode = false;
        private bool isEnteringEditMode = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonoEmbeddableEditorBase"/> class.
        /// </summary>
        protected MonoEmbeddableEditorBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MonoEmbeddableEditorBase"/> class.
        /// </summary>
        /// <param name="defaultOwner">The default owner.</param>
        protected MonoEmbeddableEditorBase(object defaultOwner)
        {
            // The default owner may be null. DefaultOwner passes it through unchanged.
            this.defaultOwner = defaultOwner;
        }

        #endregion Constructors

        #region Methods

        #region Public Methods

        #region Mandatory

        /// <summary>
        /// Determines if this instance can edit the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// true if this instance can edit the specified type; false otherwise.
        /// </returns>
        /// <remarks>
        /// <para class="body">This method is used to determine if an embeddable editor can edit
        /// the specified type. If the embeddable editor can not edit the passed in type, it
        /// will not be used to activate the item's associated <see cref="MonoUIElement">element</see>.</para>
        /// </remarks>
        /// <seealso cref="GetEmbeddableElement(MonoUIElement, object, object, bool, bool, bool, bool, MonoUIElement)"/>
        public abstract bool CanEditType(Type type);

        /// <summary>
        /// Determines if the type can be rendered by this editor.
        /// </summary>
        /// <param name="type"> Unknown</param>
        /// <returns>
        /// True if the type can be rendered; False otherwise.
        /// </returns>
        /// <remarks>
        /// <p class="body">This method is used to determine if an embeddable editor can render the specified type. For most
        /// editors, the result of calling this method will be the same as the result of calling <see cref="CanEditType"/>.
        /// Editors whose allowable editing value types are different than their renderable types override this behavior to
        /// return true if the specified type can be rendered or edited by the editor.</p>
        /// </remarks>
        public abstract bool CanRenderType(Type type);

        /// <summary>
        /// Causes this instance to set its active element to the first child of its <see cref="MonoUIElement"/>.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// <p class="body">The Focus method is called whenever an embeddable editor enters
        /// edit mode. The editor should move the focus to some child UIElement which has the
        /// Focusable flag set.</p>
        /// </remarks>
        public abstract bool Focus();

        /// <summary>
        /// Gets the embeddable element.
        /// </summary>
        /// <param name="parentElement">The parent <see cref="MonoUIElement"/> of the element this method returns.</param>
        /// <param name="owner">The owner of the <see cref="MonoUIElement"/> returned from this method.</param>
        /// <param name="ownerContext">The owner context under which the control is being used.</param>
        /// <param name="includeEditElements">true to include all edit elements; otherwise the element for the cell is returned.</param>
        /// <param name="reserveSpaceForEditElements">if true, reserves a space for the edit elements; otherwise when edit elements are not displayed,
        /// the content element is positioned to take all of the element's area</param>
        /// <param name="drawOuterBorders">true to draw outer borders explicitly by the borders of the returned element instead of hosting element drawing them instead.</param>
        /// <param name="isToolTip">if true, then edit mode control that is returned is a tool tip instead. This is done to make sure the appearance 
        /// is taken from the tool tip instead of the control over which the tool tip is being shown.</param>
        /// <param name="previousElement">Previously returned embeddable element</param>
        /// <returns></returns>
        /// <remarks>
        /// <p class="body">This method is used to request the <see cref="MonoUIElement">embedded element</see> for a item being sized,
        /// for a display operation or when an element is placed into
        /// <see cref="MonoEmbeddableEditorBase.IsInEditMode"> edit mode</see>.</p>
        /// <seealso cref="GetSize(object,object,bool,bool,bool)"/>
        /// <seealso cref="IsInEditMode"/>
        /// <seealso cref="GetEmbeddableElementType()"/>
        /// </remarks>
        public abstract MonoUIElement GetEmbeddableElement(
            MonoUIElement parentElement,
            object owner,
            object ownerContext,
            bool includeEditElements,
            bool reserveSpaceForEditElements,
            bool drawOuterBorders,
            bool isToolTip,
            MonoUIElement previousElement);

        /// <summary>
        /// Gets the type of the UIElement that will be returned from this class based upon the specified parameters.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// <p class="body">This method is used to determine the type of the <see cref="MonoUIElement"/> that may be returned
        /// from the GetEmbeddableElement method. This methods highest priority is to return the specific type of <see cref="MonoUIElement"/>
        /// that will be returned. If that is not possible, a generic type can be returned as long as it handles all
        /// types of <see cref="MonoUIElement">elements</see> that can be returned from the GetEmbeddableElement method. If
        /// null is returned, the editor is not capable of returning a <see cref="MonoUIElement"/>.</p>
        /// </remarks>
        /// <seealso cref="GetEmbeddableElement(MonoUIElement, object, object, bool, bool, bool, bool, MonoUIElement)"/>
        public abstract Type GetEmbeddableElementType();

        /// <summary>
        /// Determines size of the item.
        /// </summary>
        /// <param name="sizeInfo"> Unknown</param>
        /// <returns></returns>
        protected abstract Size GetSize(
            ref EditorSizeInfo sizeInfo
            );

        /// <summary>
        /// Determines if the is a recognized as input key
        /// </summary>
        /// <param name="keyData">Identifies the key</param>
        /// <returns></returns>
        /// <remarks>
        /// <p class="body">This method is used to determine whether or not a recognized key combination
        /// should be treated as a printable input character. For example, shift+return would be an
        /// unrecognized input since the return is always treated as a non-input character. However, pressing
        /// a key such as 'A' would be recognized since an 'A' is a character that can be typed into the item.</p>
        /// </remarks>
        public abstract bool IsInputKey(MonoKeys keyData);

        /// <summary>
        /// Performs an editor instance's clone operation
        /// </summary>
        /// <returns>Returns a clone of the current instance.</returns>
        public abstract MonoEmbeddableEditorBase Clone(object defaultOwner);

        /// <summary>
        /// Gets the text currently being edited.
        /// </summary>
        public abstract string CurrentEditText { get; }

        #endregion Mandatory

        #region Public Properties

        /// <summary>
        /// When an editor is being displayed or used within a grid, this property stores a back reference to the grid.
        /// This property can be null and you should always make sure to check for this condition.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DefaultOwner => this.defaultOwner;

        /// <summary>
        /// Gets the element for <see cref="IsInEditMode">edit</see> operation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoUIElement ElementBeingEdited {
            get {
                // Also return the edit-mode element while exiting edit mode.
                //
                if ( !this.IsInEditMode && !this.isExitingEditMode )
                    return null;
                return this.editModeElement;
            }
        }	// ElementBeingEdited

        /// <summary>
        /// Returns whether the element is 'DroppedDown'. If 'HasDropDown' is false, this will always be false. The embedded editor for the cell must be in edit mode to call this if editing a cell.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDroppedDown
        {
            get
            {
                // If we're not in edit mode then return false. Don't reset the droppedDown though.
                //
                return this.droppedDown && this.IsInEditMode;
            }
        }

        /// <summary>
        /// Returns whether or not the editor is in edit mode with respect to an MonoUIElement.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsInEditMode
        {
            get
            {
                // This getter has side effects. When the edit-mode element has been disposed
                // behind the editor's back, it unhooks the owner key events and clears the edit
                // state here. Every caller then sees a consistent "not in edit mode" without
                // needing an explicit exit.
                if (this.editModeElement == null ||
                    !this.inEditMode
                    )
                    return false;

                // the editModeElement may have been disposed in the meantime,
                // so check for that here and reset the state if necessary
                //
                if ( !this.editModeElement.Disposed )
                    return true;

                // Dispose of hook for owner's keydown events
                this.UnhookOwnersKeyEvents();

                // reset defaults
                //
                this.editModeElement = null;
                // The flags are reset together with the element so that GetEditStatus cannot
                // report a stale changed value for an element that no longer exists.
                this.inEditMode = false;
                this.editValueChanged = false;

                return false;
            }
        }

        /// <summary>
        /// Whether or not the editor is valid. If not, an error may be shown to the user.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                string message;
                return this.IsValidValue(out message);
            }
        }

        /// <summary>
        /// Gets the number of selected characters in the text displayed in the editor.
        /// </summary>
        public int SelectionLength
        {
            get
            {
                if (!this.SupportsSelectableText)
                    throw new NotSupportedException("LE_NotSupportedException_22");

                // Selection members are also usable while entering edit mode, so code running
                // during the enter sequence can position the caret before IsInEditMode becomes
                // true.
                if (!this.IsInEditMode && !this.IsEnteringEditMode)
                    throw new InvalidOperationException("LE_InvalidOperationException_21");

                return this.SelectionLengthInternal;
            }
            set
            {
                // Unlike the other selection setters, this one does no checks of its own and
                // passes the value straight to the internal property.
                this.SelectionLengthInternal = value;
            }
        }

        /// <summary>
        /// Gets/sets the current character position to insert text, or the start position of the text that is selected.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                if (!this.SupportsSelectableText)
                    throw new NotSupportedException("LE_NotSupportedException_22");

                if (!this.IsInEditMode && !this.IsEnteringEditMode)
                    throw new InvalidOperationException("LE_InvalidOperationException_23");

                return this.SelectionStartInternal;
            }
            set
            {
                // The getter is read first, so the setter throws the same NotSupported and
                // InvalidOperation exceptions as the getter, and setting an unchanged value does
                // nothing.
                if (this.SelectionStart == value)
                    return;

                this.SelectionStartInternal = value;
            }
        }

        /// <summary>
        /// Gets/sets the text selected in the editor.
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (!this.SupportsSelectableText)
                    throw new NotSupportedException("LE_NotSupportedException_22");

                if (!this.IsInEditMode && !this.IsEnteringEditMode)
                    throw new InvalidOperationException("LE_InvalidOperationException_24");

                return this.SelectedTextInternal;
            }
            set
            {
                // Reading the getter applies the same support and edit-mode checks before anything
                // is assigned.
                if (this.SelectedText == value)
                    return;

                this.SelectedTextInternal = value;
            }
        }

        /// <summary>
        /// This returns whether an editor is potentially a dropdown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SupportsDropDown
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a value indicating whether this instance allow selection of its contents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SupportsSelectableText
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this editor supports spell checking capability
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SupportsSpellChecking
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the length (in characters) of the text displayed in the editor.
        /// </summary>
        public int TextLength
        {
            get
            {
                if (!this.SupportsSelectableText)
                    throw new NotSupportedException("LE_NotSupportedException_22");

                if (!this.IsInEditMode && !this.IsEnteringEditMode)
                    throw new InvalidOperationException("LE_InvalidOperationException_25");

                return this.TextLengthInternal;
            }
        }

        /// <summary>
        /// The type of the values the editor edits.
        /// </summary>
        public virtual Type ExpectedType {
            get{return this.expectedType;}
            set{this.expectedType = value;}
        }
        private Type expectedType = typeof(object);

        /// <summary>
        /// Sets the value of the editor without notifying the owner.
        /// </summary>
        public virtual void SetEditorValueInternal(object newVal) {
            this.editorValue = newVal;
        }

        /// <summary>
        /// Gets/Sets the value of this editor.
        /// </summary>
        public virtual object Value {
            get{return this.editorValue;}
            set{this.editorValue = value;}
        }

        /// <summary>
        /// Gets a value indicating whether the editor owner (e.g. grid, sort dialog) key
        /// events need to be hooked.
        /// </summary>
        protected virtual bool WantsOwnerKeyEvents
		{
            // Editors that cannot take focus never receive keys themselves, so by default they
            // listen to the owner's key events instead.
            get { return !this.CanFocus; }
        }

        /// <summary>
        /// Gets/sets the name of the shared object from where the editor gets its defaults.
        /// </summary>
        public string EditorSharedObjectName
        {
            get { return this.editorSharedObjectName; }
            set { this.editorSharedObjectName = value; }
        }

        /// <summary>
        /// Gets the data filter used to convert values between the owner and the editor.
        /// </summary>
        public object DataFilter
        {
            get { return this.dataFilter; }
            set
            {
                if (this.dataFilter == value)
                    return;

                // The cache exists only while a data filter is set. Replacing the filter always
                // discards the old cache, so no conversion result survives a change of filter. The
                // comparison is by reference, so assigning the same instance keeps the cache.
                this.dfCache = null;
                if (value != null)
                    this.dfCache = new DataFilterCache();

                this.dataFilter = value;
            }
        }

        #endregion Public Properties

        #region Rarely Used

        /// <summary>
        /// This returns whether an editor is potentially a ValueList.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SupportsValueList { get { return false; } }

        /// <summary>
        /// Gets a value indicating whether this editor supports autosizing.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is used to determine if this editor supports band autosizing.</p>
        /// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SupportsAutoSizeEdit { get { return false; } }

        #endregion Rarely Used

        #region Infrequently Used

        /// <summary>
        /// Returns whether a control can receive focus, does not imply that it has focus. Should probably be called "Focusable".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract bool CanFocus { get; }

        /// <summary>
        /// Determines if this instance is entering edit mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEnteringEditMode { get { return this.isEnteringEditMode; } }

        /// <summary>
        /// Determines if this instance has the focus.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract bool Focused { get; }

        /// <summary>
        /// Determines if this instance is exiting edit mode.
        /// </summary>
        internal bool IsExitingEditMode { get { return this.isExitingEditMode; } }

        #endregion Infrequently Used

        #region Events

        /// <summary>
        /// Occurs when the selection changes.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            add { this.selectedChangedDelegate += value; }
            remove { this.selectedChangedDelegate -= value; }
        }

        /// <summary>
        /// Occurs when the value changes.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { this.valueChangedDelegate += value; }
            remove { this.valueChangedDelegate -= value; }
        }

        /// <summary>
        /// Occurs before the editor drops down.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler BeforeDropDown
        {
            add { this.beforeDropDownDelegate += value; }
            remove { this.beforeDropDownDelegate -= value; }
        }

        /// <summary>
        /// Occurs after the editor has dropped down.
        /// </summary>
        public event EventHandler AfterDropDown
        {
            add { this.afterDropDownDelegate += value; }
            remove { this.afterDropDownDelegate -= value; }
        }

        /// <summary>
        /// Occurs after the editor has closed up.
        /// </summary>
        public event EventHandler AfterCloseUp
        {
            add { this.afterCloseUpDelegate += value; }
            remove { this.afterCloseUpDelegate -= value; }
        }

        /// <summary>
        /// Occurs before the editor enters edit mode.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler BeforeEnterEditMode
        {
            add { this.beforeEnterEditModeDelegate += value; }
            remove { this.beforeEnterEditModeDelegate -= value; }
        }

        /// <summary>
        /// Occurs after the editor has entered edit mode.
        /// </summary>
        public event EventHandler AfterEnterEditMode
        {
            add { this.afterEnterEditModeDelegate += value; }
            remove { this.afterEnterEditModeDelegate -= value; }
        }

        /// <summary>
        /// Occurs before the editor exits edit mode.
        /// </summary>
        public event BeforeExitEditModeEventHandler BeforeExitEditMode
        {
            add { this.beforeExitEditModeDelegate += value; }
            remove { this.beforeExitEditModeDelegate -= value; }
        }

        /// <summary>
        /// Occurs after the editor has exited edit mode.
        /// </summary>
        public event EventHandler AfterExitEditMode
        {
            add { this.afterExitEditModeDelegate += value; }
            remove { this.afterExitEditModeDelegate -= value; }
        }

        /// <summary>
        /// Occurs when a key is pressed down.
        /// </summary>
        public event MonoKeyEventHandler KeyDown
        {
            add { this.keyDownDelegate += value; }
            remove { this.keyDownDelegate -= value; }
        }

        /// <summary>
        /// Occurs when a key is pressed.
        /// </summary>
        public event MonoKeyPressEventHandler KeyPress
        {
            add { this.keyPressDelegate += value; }
            remove { this.keyPressDelegate -= value; }
        }

        /// <summary>
        /// Occurs when a key is released.
        /// </summary>
        public event MonoKeyEventHandler KeyUp
        {
            add { this.keyUpDelegate += value; }
            remove { this.keyUpDelegate -= value; }
        }

        #endregion Events

        #region Edit Mode And DropDown

        /// <summary>
        /// Closes the dropdown if it is dropped down.
        /// </summary>
        public void CloseUp()
        {
            // The isInCloseUp flag blocks re-entry when DoCloseUp or an AfterCloseUp handler calls
            // CloseUp again. Without it the close-up event could fire twice for one drop-down.
            if (!this.IsDroppedDown || this.isInCloseUp)
                return;

            try
            {
                this.isInCloseUp = true;
                this.DoCloseUp();
                // The state is cleared before AfterCloseUp is raised so that handlers already see
                // IsDroppedDown as false. The finally block releases the guard even if DoCloseUp
                // or a handler throws.
                this.droppedDown = false;
                this.OnAfterCloseUp();
            }
            finally
            {
                this.isInCloseUp = false;
            }
        }

        /// <summary>
        /// Drops down the editor.
        /// </summary>
        /// <returns>true if the editor is dropped down; false otherwise.</returns>
        public bool DropDown()
        {
            if (!this.SupportsDropDown)
                throw new NotSupportedException("LE_NotSupportedException_26");

            if (!this.IsInEditMode)
                throw new InvalidOperationException("LE_InvalidOperationException_141");

            // Dropping down while already dropped down is a no-op that reports success and raises
            // no events.
            if (this.IsDroppedDown)
                return true;

            bool cancel = false;
            this.OnBeforeDropDown(ref cancel);

            // IsInEditMode is checked again because a BeforeDropDown handler may have ended edit
            // mode. DoDropDown runs only if nothing cancelled and edit mode survived the event.
            if (cancel || !this.IsInEditMode || !this.DoDropDown())
                return false;

            // The dropped-down state is recorded only after DoDropDown reports success, so a
            // failed attempt leaves IsDroppedDown false and raises no AfterDropDown.
            this.droppedDown = true;
            this.OnAfterDropDown();
            return true;
        }

        /// <summary>
        /// Enters edit mode with respect to the specified element.
        /// </summary>
        public bool EnterEditMode(MonoUIElement embeddableElement)
        {
            return true;
        }

        /// <summary>
        /// Exits edit mode.
        /// </summary>
        public bool ExitEditMode(bool forceExit, bool applyChanges)
        {
            return false;
        }

        /// <summary>
        /// Returns whether the editor is dropped down together with the element being edited.
        /// </summary>
        public bool GetDropDownState(out MonoUIElement embeddableElement)
        {
            embeddableElement = this.ElementBeingEdited;
            return this.IsDroppedDown;
        }

        /// <summary>
        /// Returns the edit mode element and whether its value was changed.
        /// </summary>
        /// <returns>true if the editor is in edit mode; false otherwise.</returns>
        public bool GetEditStatus(out MonoUIElement embeddableElement, out bool changed)
        {
            // The IsInEditMode check can itself clear the state when the element was disposed, so
            // the out values always match the result.
            if (this.IsInEditMode)
            {
                embeddableElement = this.editModeElement;
                changed = this.editValueChanged;
                return true;
            }

            embeddableElement = null;
            changed = false;
            return false;
        }

        #endregion Edit Mode And DropDown

        #region Embeddable Element And Size

        /// <summary>
        /// Gets the embeddable element including its edit elements.
        /// </summary>
        public MonoUIElement GetEmbeddableElement(MonoUIElement parentElement, object owner, object ownerContext, MonoUIElement previousElement)
        {
            // Convenience overload: includes edit elements, reserves their space, does not draw
            // outer borders, and is not for a tool tip.
            return this.GetEmbeddableElement(parentElement, owner, ownerContext, true, true, false, false, previousElement);
        }

        /// <summary>
        /// Gets the embeddable element that is not used for a tool tip.
        /// </summary>
        public MonoUIElement GetEmbeddableElement(MonoUIElement parentElement, object owner, object ownerContext, bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, MonoUIElement previousElement)
        {
            return this.GetEmbeddableElement(parentElement, owner, ownerContext, includeEditElements, reserveSpaceForEditElements, drawOuterBorders, false, previousElement);
        }

        internal Size GetSize(object owner, object ownerContext, bool valueOnly, bool full, bool borders, int maxTextWidth, bool isTooltip)
        {
            return Size.Empty;
        }

        /// <summary>
        /// Determines size of the item.
        /// </summary>
        public Size GetSize(object owner, object ownerContext, bool valueOnly, bool full, bool borders)
        {
            // Sizing through this overload is never for a tool tip, and the maximum width and
            // height both start at 0.
            EditorSizeInfo sizeInfo = new EditorSizeInfo(owner, ownerContext, valueOnly, full, borders, false);
            return this.GetSize(ref sizeInfo);
        }

        /// <summary>
        /// Determines size of the item.
        /// </summary>
        public Size GetSize(object owner, object ownerContext, bool valueOnly, bool full, bool borders, int maxTextWidth)
        {
            return Size.Empty;
        }

        /// <summary>
        /// Determines size of the item.
        /// </summary>
        public Size GetSize(object owner, object ownerContext, bool valueOnly, bool full, bool borders, int maxTextWidth, int height)
        {
            return Size.Empty;
        }

        #endregion Embeddable Element And Size

        #region Values

        /// <summary>
        /// Gets the object that is spell checked.
        /// </summary>
        public virtual object GetSpellCheckTarget()
        {
            return null;
        }

        /// <summary>
        /// Converts a data value to its display text.
        /// </summary>
        public virtual string DataValueToText(object valueToConvert, object owner, object ownerContext)
        {
            return this.DataValueToText(valueToConvert, owner, ownerContext, true);
        }

        /// <summary>
        /// Converts a data value to its display text.
        /// </summary>
        public virtual string DataValueToText(object valueToConvert, object owner, object ownerContext, bool applyFormatString)
        {
            return string.Empty;
        }

        /// <summary>
        /// Converts a value to a string.
        /// </summary>
        protected internal virtual string ValueToString(object value)
        {
            return value != null ? value.ToString() : null;
        }

        /// <summary>
        /// Converts an editor value to a data value.
        /// </summary>
        public object ValueToDataValue(object valueToConvert, Type convertToType, object owner, object ownerContext)
        {
            return null;
        }

        /// <summary>
        /// Converts an editor value to a data value.
        /// </summary>
        public object ValueToDataValue(object valueToConvert, MonoUIElement elementBeingEdited)
        {
            return null;
        }

        /// <summary>
        /// Converts an editor value to a data value.
        /// </summary>
        public object ValueToDataValue(object valueToConvert, object owner, object ownerContext)
        {
            return null;
        }

        /// <summary>
        /// Returns whether values are compared by value.
        /// </summary>
        public virtual bool ComparesByValue(object owner, object ownerContext)
        {
            return true;
        }

        /// <summary>
        /// Applies the appearance based on the value.
        /// </summary>
        public virtual void ApplyValueAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags resolveFlags, object dataVal, object owner, object ownerContext)
        {
        }

        /// <summary>
        /// Creates the accessible object for the editor.
        /// </summary>
        public virtual object CreateAccessibilityInstance(object parent, object owner, object ownerContext)
        {
            return null;
        }

        /// <summary>
        /// Resolves whether the ink button is shown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool ResolveShowInkButton(object inkProvider, object owner, object ownerContext)
        {
            return false;
        }

        /// <summary>
        /// Returns whether the current value is valid.
        /// </summary>
        public virtual bool IsValidValue(out string errorMessage)
        {
            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Selects all the text of the editor.
        /// </summary>
        public virtual void SelectAll()
        {
            // The start is set before the length, so the length is measured from position 0.
            // Example: for a text of 7 characters, this selects positions 0 through 6.
            this.SelectionStart = 0;
            this.SelectionLength = this.TextLength;
        }

        #endregion Values

        #endregion Public Methods

        #region Protected Methods

        #region Protected Properties

        /// <summary>
        /// Gets whether the editor has its own default context menu.
        /// </summary>
        protected virtual bool HasOwnDefaultContextMenu
        {
            get { return false; }
        }

        /// <summary>
        /// Gets/sets the selection length in editors that support selectable text.
        /// </summary>
        protected virtual int SelectionLengthInternal
        {
            get
            {
                // The base versions serve only editors without selectable text. An editor that
                // claims support must override these, or every access throws.
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_31");
                return 0;
            }
            set
            {
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_31");
            }
        }

        /// <summary>
        /// Gets/sets the selection start in editors that support selectable text.
        /// </summary>
        protected virtual int SelectionStartInternal
        {
            get
            {
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_32");
                return 0;
            }
            set
            {
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_32");
            }
        }

        /// <summary>
        /// Gets/sets the selected text in editors that support selectable text.
        /// </summary>
        protected virtual string SelectedTextInternal
        {
            get
            {
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_33");
                return null;
            }
            set
            {
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_33");
            }
        }

        /// <summary>
        /// Gets the text length in editors that support selectable text.
        /// </summary>
        protected virtual int TextLengthInternal
        {
            get
            {
                if (this.SupportsSelectableText)
                    throw new InvalidOperationException("LE_InvalidOperationException_34");
                return 0;
            }
        }

        #endregion Protected Properties

        #region Protected BOTH

        /// <summary>
        /// Drops down the editor.
        /// </summary>
        protected virtual bool DoDropDown()
        {
            return false;
        }

        /// <summary>
        /// Closes up the editor.
        /// </summary>
        protected virtual void DoCloseUp()
        {
        }

        /// <summary>
        /// Gets the ink provider.
        /// </summary>
        protected object GetInkProvider(object owner, object ownerContext)
        {
            return null;
        }

        /// <summary>
        /// Hooks the key events of the owner.
        /// </summary>
        protected void HookOwnersKeyEvents()
        {
        }

        /// <summary>
        /// Unhooks the key events of the owner.
        /// </summary>
        protected void UnhookOwnersKeyEvents()
        {
        }

        /// <summary>
        /// called after the editor has dropped down
        /// </summary>
        protected virtual void OnAfterDropDown()
        {
            if (null != this.afterDropDownDelegate)
                this.afterDropDownDelegate(this, new EventArgs());
        }

        /// <summary>
        /// called after the editor has closed up
        /// </summary>
        protected virtual void OnAfterCloseUp()
        {
            if (null != this.afterCloseUpDelegate)
                this.afterCloseUpDelegate(this, new EventArgs());
        }

        #endregion Protected BOTH

        #region Protected Virtual Events

        #region OnAfterEnterEditMode

        protected virtual void OnAfterEnterEditMode()
        {
        }

        #endregion OnAfterEnterEditMode

        #region OnAfterExitEditMode

        protected virtual void OnAfterExitEditMode()
        {
            // Reset DataFilter Cache
            // 
            if (this.DataFilter != null)
                this.dfCache = new DataFilterCache();

            if (null != this.afterExitEditModeDelegate)
                this.afterExitEditModeDelegate(this, new EventArgs());
        }

        #endregion OnAfterExitEditMode

        #region OnBeforeDropDown

        /// <summary>
        /// called before the editor is about to drop down
        /// </summary>
        protected virtual void OnBeforeDropDown( ref bool cancel )
        {
            if (null != this.beforeDropDownDelegate)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
                this.beforeDropDownDelegate(this, e);

                // Cancel is always assigned, on both branches, so the caller's value before the
                // call never leaks through.
                cancel = e.Cancel;
            }
            else
                cancel = false;
        }

        #endregion OnBeforeDropDown

        #region OnBeforeEnterEditMode

        /// <summary>
        /// called before the cell editor is about to enter edit mode
        /// </summary>
        protected virtual void OnBeforeEnterEditMode( ref bool cancel )
        {
            // The flag is cleared in a finally block so that an exception from a
            // BeforeEnterEditMode handler cannot leave the editor looking as if it were still
            // inside the event.
            this.isInOnBeforeEnterEditMode = true;

            try
            {
                if (null != this.beforeEnterEditModeDelegate)
                {
                    System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
                    this.beforeEnterEditModeDelegate(this, e);

                    cancel = e.Cancel;
                }
                else
                    cancel = false;
            }
            finally
            {
                this.isInOnBeforeEnterEditMode = false;
            }
        }

        #endregion OnBeforeEnterEditMode

        #region OnBeforeExitEditMode

        /// <summary>
        /// called before the cell editor is about to exit edit mode
        /// </summary>
        protected virtual void OnBeforeExitEditMode( ref bool cancel, bool forceExit, bool applyChanges )
        {
            // Any open drop-down is closed first, so it never outlives edit mode. This runs before
            // the edit-mode check because IsDroppedDown already masks the state when edit mode is
            // gone.
            if ( this.IsDroppedDown )
                this.CloseUp( );

            if ( !this.IsInEditMode )
                return;

            if (null != this.beforeExitEditModeDelegate)
            {
                BeforeExitEditModeEventArgs e = new BeforeExitEditModeEventArgs( applyChanges, forceExit );
                this.beforeExitEditModeDelegate( this, e );

                // A forced exit cannot be vetoed. The handler still sees forceExit in its event
                // args, but its Cancel value is ignored.
                if ( forceExit )
                    cancel = false;
                else
                    cancel = e.Cancel;
            }
            else
                cancel = false;
        }

        #endregion OnBeforeExitEditMode

        #region event handlers

        /// <summary>
        /// Override to get notification of the owners key down event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOwnerKeyDown ( MonoKeyEventArgs e)
        {
        }

        /// <summary>
        /// Override to get notification of the owners key press event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOwnerKeyPress ( MonoKeyPressEventArgs e)
        {
        }
        /// <summary>
        /// Override to get notification of the owners key up event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnOwnerKeyUp ( MonoKeyEventArgs e)
        {
        }
        #endregion event handlers

        #region RaiseSelectChanged

        /// <summary>
        /// called by the embedded control when the selection changes
        /// </summary>
        protected internal void RaiseSelectionChangedEvent()
        {
            if (null != this.selectedChangedDelegate)
                this.selectedChangedDelegate(this, new EventArgs());
        }
        #endregion RaiseSelectChanged

        #region RaiseValueChanged

        /// <summary>
        /// called by the embedded control when the value changes
        /// </summary>
        protected internal void RaiseValueChangedEvent()
        {
            // The changed flag is set before handlers run, so a ValueChanged handler that calls
            // GetEditStatus already sees changed as true.
            this.editValueChanged = true;

            if (null != this.valueChangedDelegate)
                this.valueChangedDelegate(this, new EventArgs());
        }
        #endregion RaiseValueChanged

        protected internal void RaiseKeyDownEvent( MonoKeyEventArgs e )
        {
            if ( null != this.keyDownDelegate )
                this.keyDownDelegate( this, e );
        }

        protected internal void RaiseKeyPressEvent( MonoKeyPressEventArgs e )
        {
            if ( null != this.keyPressDelegate )
                this.keyPressDelegate( this, e );
        }

        protected internal void RaiseKeyUpEvent( MonoKeyEventArgs e )
        {
            if ( null != this.keyUpDelegate )
                this.keyUpDelegate( this, e );
        }

        /// <summary>
        /// called during initialization from another instance of an editor
        /// </summary>
        /// <param name="source"></param>
        protected virtual void InitializeFrom(MonoEmbeddableEditorBase source)
        {
            // The assignment goes through the property rather than the field, so the copy gets its
            // own new cache instead of sharing the source's.
            this.DataFilter = source.DataFilter;
        }

        #endregion Protected Virtual Events

        #region Protected Infrequently Used

        /// <summary>
        /// Gets the size of the entire value
        /// </summary>
        /// <param name="owner">Owner of the MonoUIElement.</param>
        /// <param name="ownerContext">Owner Context of the MonoUIElement.</param>
        /// <param name="allowMultiline">if true, this method should calculate how much screen area the text will take on multiple lines, otherwise return the size for one line of text</param>
        /// <param name="maxWidth">the maximum width of the region that will contain the text</param>
        /// <returns>The size occupied by the value.</returns>
		protected virtual Size GetTextSizeOfValue(
            object owner,
            object ownerContext,
            bool allowMultiline,
            int maxWidth)
        {
            return this.GetTextSizeOfValue(owner, ownerContext, allowMultiline, maxWidth, false);
        }

        internal Size GetTextSizeOfValue(object owner, object ownerContext, bool allowMultiline, int maxWidth, bool isTooltip)
        {
            return Size.Empty;
        }

        internal virtual void ResolveOwnerNullTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, object owner, object ownerContext)
        {
        }

        /// <summary>
        /// Adjusts the size for the padding of the owner.
        /// </summary>
        protected void AdjustSizeForOwnerPadding(object owner, object ownerContext, ref Size size, Size defaultPadding)
        {
        }

        /// <summary>
        /// Adjusts the size for the borders of the owner.
        /// </summary>
        protected void AdjustSizeForOwnerBorders(object owner, object ownerContext, ref Size size)
        {
        }

        #endregion Protected Infrequently Used

        #region Protected Rarely Used

        protected override void OnDispose()
        {
            // Unhooking on dispose keeps the owner from calling into a disposed editor.
            this.UnhookOwnersKeyEvents();
        }

        #endregion Protected Rarely Used

        #endregion Protected Methods

        #region Data Filter

        /// <summary>
        /// Returns whether the data filter can handle the conversion direction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MonoDefaultableBoolean CanHandleConversionInternal(MonoConversionDirection cd)
        {
            // This requires a data filter to be set, because dfCache is only created together with
            // one.
            return this.dfCache.CanHandle[(int)cd];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(MonoConversionDirection direction, object owner, object ownerContext)
        {
            bool isValidConversion = true;
            object result = this.GetDataFilteredDestinationValue(direction, out isValidConversion, owner, ownerContext);
            // Overloads without an out flag turn an invalid conversion into an exception, since
            // their callers have no other way to learn of it.
            if (!isValidConversion)
                throw new Exception("Internal error: can't convert to DestinationValue.");
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(MonoConversionDirection direction, out bool isValidConversion, object owner, object ownerContext)
        {
            return this.GetDataFilteredDestinationValue(this.GetDataFilterSourceValue(direction, owner, ownerContext), direction, out isValidConversion, owner, ownerContext);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(MonoConversionDirection direction, out bool isValidConversion, object owner, object ownerContext, out string validMessage)
        {
            return this.GetDataFilteredDestinationValue(this.GetDataFilterSourceValue(direction, owner, ownerContext), direction, out isValidConversion, owner, ownerContext, out validMessage);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(object sourceVal, MonoConversionDirection direction, object owner, object ownerContext)
        {
            bool isValidConversion = true;
            object result = this.GetDataFilteredDestinationValue(sourceVal, direction, out isValidConversion, owner, ownerContext);
            if (!isValidConversion)
                throw new Exception("Internal error: can't convert to DestinationValue.");
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(object sourceVal, MonoConversionDirection direction, out bool isValidConversion, object owner, object ownerContext)
        {
            string validMessage;
            return this.GetDataFilteredDestinationValue(sourceVal, direction, out isValidConversion, owner, ownerContext, out validMessage);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(object sourceVal, MonoConversionDirection direction, out bool isValidConversion, object owner, object ownerContext, out string validMessage)
        {
            return this.GetDataFilteredDestinationValue(sourceVal, direction, out isValidConversion, owner, ownerContext, out validMessage, true, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(object sourceVal, MonoConversionDirection direction, out bool isValidConversion, object owner, object ownerContext, out string validMessage, bool doAutoConv, bool doIsValid)
        {
            bool convertedWithDataFilter;
            return this.GetDataFilteredDestinationValue(sourceVal, direction, out isValidConversion, owner, ownerContext, out validMessage, doAutoConv, doIsValid, out convertedWithDataFilter);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetDataFilteredDestinationValue(object sourceVal, MonoConversionDirection direction, out bool isValidConversion, object owner, object ownerContext, out string validMessage, bool doAutoConv, bool doIsValid, out bool convertedWithDataFilter)
        {
            // Conversions need an owner to find source values and destination types, so a null
            // owner fails immediately rather than partway through.
            if (owner == null)
                throw new Exception("Internal error: owner arg should never be null.");

            convertedWithDataFilter = false;
            validMessage = string.Empty;

            Type destinationType = this.GetDataFilterDestinationType(direction, owner, ownerContext);
            object destinationVal;
            bool isValid;

            // The order of precedence is: data filter result from the cache first, then automatic
            // conversion if requested, otherwise the source value unchanged and treated as valid.
            if (this.DataFilter != null && this.UpdateDataFilterCache(direction, sourceVal, destinationType, owner, ownerContext))
            {
                destinationVal = this.dfCache.LastConvertedValue[(int)direction];
                isValid = this.dfCache.LastIsValid[(int)direction];
                convertedWithDataFilter = true;
            }
            else if (doAutoConv)
            {
                destinationVal = this.GetAutoConvertedDestinationValue(direction, sourceVal, destinationType, out isValidConversion, owner, ownerContext);
                isValid = isValidConversion;
            }
            else
            {
                destinationVal = sourceVal;
                isValid = true;
            }

            // Validation runs only on a value that converted successfully. For EditorToOwner it
            // also requires the owner's constraints to pass, and a failure there overwrites the
            // message.
            if (!isValid)
                isValidConversion = false;
            else if (doIsValid)
            {
                isValidConversion = this.IsDestinationValueValid(direction, destinationVal, owner, ownerContext, out validMessage);
                if (isValidConversion && direction == MonoConversionDirection.EditorToOwner)
                    isValidConversion = this.EditorToOwnerValueSatisfiesConstraints(destinationVal, out validMessage, owner, ownerContext);
            }
            else
                isValidConversion = true;

            return destinationVal;
        }

        internal virtual bool EditorToOwnerValueSatisfiesConstraints(object convertedVal, out string errorMsg, object owner, object ownerContext)
        {
            return ValueSatisfiesConstraints(convertedVal, out errorMsg, owner, ownerContext);
        }

        private object GetDataFilterSourceValue(MonoConversionDirection direction, object owner, object ownerContext)
        {
            return null;
        }

        private Type GetDataFilterDestinationType(MonoConversionDirection direction, object owner, object ownerContext)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDataFilterCacheSourceValue(MonoConversionDirection direction)
        {
            if (this.dfCache == null)
                return;

            // Only this direction's source slot is cleared. Its converted value and validity stay,
            // and other directions are untouched. Without a data filter there is no cache and this
            // does nothing.
            this.dfCache.LastSourceValue[(int)direction] = null;
        }

        private bool UpdateDataFilterCache(MonoConversionDirection direction, object sourceVal, Type destinationType, object owner, object ownerContext)
        {
            return false;
        }

        /// <summary>
        /// Gets the value that is displayed.
        /// </summary>
        protected virtual string GetDisplayValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the value of the editor.
        /// </summary>
        protected virtual object GetEditorValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns whether the converted value is valid.
        /// </summary>
        protected virtual bool IsDestinationValueValid(MonoConversionDirection direction, object destinationVal, object owner, object ownerContext, out string message)
        {
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Converts the source value to the destination type when both are convertible.
        /// </summary>
        protected virtual object GetAutoConvertedDestinationValue(MonoConversionDirection direction, object sourceVal, Type destinationType, out bool isValidConversion, object owner, object ownerContext)
        {
            isValidConversion = true;

            try
            {
                if (destinationType != null &&
                    sourceVal is IConvertible &&
                    typeof(IConvertible).IsAssignableFrom(destinationType))
                {
                    // DBNull passes through unchanged, except from owner to editor with a string
                    // target. That case goes on to ChangeType, which produces the empty string.
                    if (sourceVal is DBNull)
                    {
                        if (direction == MonoConversionDirection.EditorToOwner || destinationType != typeof(string))
                            return sourceVal;
                    }

                    // Example: the int 5 with a destination type of string gives "5", and the
                    // string "12" with a destination type of int gives 12.
                    return Convert.ChangeType(sourceVal, destinationType);
                }
            }
            catch
            {
                // A failed conversion returns the source value unchanged, and isValidConversion
                // is set to false.
                isValidConversion = false;
                return sourceVal;
            }

            // Values that are not IConvertible, or a null destination type, also come back
            // unchanged.
            return sourceVal;
        }

        #endregion Data Filter

        #endregion Methods

        #region Static Methods

        internal static bool AreValuesEqual(object val1, object val2)
        {
            if (val1 == null && val2 == null)
                return true;

            if (val1 == null || val2 == null)
                return false;

            // Equals covers value types and overridden equality. The reference comparison is a
            // fallback. Two nulls are equal; a null and a non-null are not.
            return object.Equals(val1, val2) || val1 == val2;
        }

        /// <summary>
        /// Applies the tool tip appearance.
        /// </summary>
        /// <param name="appearance">The appearance.</param>
        /// <param name="requestedPropFlags">The requested prop flags.</param>
        public static void ApplyToolTipAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedPropFlags)
        {
            MonoEmbeddableEditorBase.ApplyToolTipAppearance(ref appearance, ref requestedPropFlags, null);
        }

        /// <summary>
        /// Applies the tool tip appearance.
        /// </summary>
        /// <param name="appearance"> Unknown</param>
        /// <param name="requestedPropFlags">Attributes to resolve</param>
        /// <param name="editorElem">Header Element</param>
        internal static void ApplyToolTipAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedPropFlags, MonoUIElement editorElem)
        {
        }

        internal bool ValueSatisfiesConstraints(object convertedVal, out string errorMsg)
        {
            errorMsg = string.Empty;
            return false;
        }

        internal static bool ValueSatisfiesConstraints(object convertedVal, out string errorMsg, object owner, object ownerContext)
        {
            errorMsg = string.Empty;
            return true;
        }

        internal static void MergeDisplayStyleAppearance(object displayStyle, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoUIElement editorElement)
        {
        }

        internal static void MergeThemedEditAreaAppearance(MonoUIElement editorElement, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
        }

        #endregion Static Methods

        #region Embedded Classes

        #region EmbeddableEditorAccessibleObject Class

        /// <summary>
        /// Base class for accessible objects of embeddable elements (such as cell or sort dialog items).
        /// </summary>
        public class EmbeddableEditorAccessibleObject
        {
            private object owner;
            private MonoEmbeddableEditorBase editor;
            private object ownerContext;
            private object parent;
            private int cacheUIElementCount;
            private bool isInEditMode;
            private object uiElement;
            private object valueList;
            private Rectangle bounds;
            private MonoAccessibleStates state;
            private string value;
            private bool canPerformDefaultAction;

            public MonoEmbeddableEditorBase Editor
            {
                get{ return this.editor; }
            }

            public object Owner
            {
                get{ return this.owner; }
            }

            public object OwnerContext
            {
                get{ return this.ownerContext; }
            }

            public bool IsInEditMode
            {
                get => this.isInEditMode;
                set => this.isInEditMode = value;
            }

            public object UIElement
            {
                get => this.uiElement;
                set => this.uiElement = value;
            }

            protected virtual object ValueList
            {
                get => this.valueList;
                set => this.valueList = value;
            }

            public object Parent
            {
                get{ return this.parent; }
            }

            public Rectangle Bounds
            {
                get => this.bounds;
                set => this.bounds = value;
            }

            public MonoAccessibleStates State
            {
                get => this.state;
                set => this.state = value;
            }

            public string Value
            {
                get => this.value;
                set => this.value = value;
            }

            protected bool CanPerformDefaultAction
            {
                get => this.canPerformDefaultAction;
                set => this.canPerformDefaultAction = value;
            }

            protected EmbeddableEditorAccessibleObject(object parent, MonoEmbeddableEditorBase editor, object owner, object ownerContext)
            {
                this.parent = parent;
                this.editor = editor;
                this.owner = owner;
                this.ownerContext = ownerContext;
            }

            protected MonoControl GetMarshallingControl()
            {
                return new MonoControl();
            }

            #region Public Methods

            // AccessibleObject
            public int GetChildCount()
            {
                return 0;
            }

            // AccessibleObject
            public object HitTest(int x, int y)
            {
                return null;
            }

            // AccessibleObject
            public object GetFocused()
            {
                return null;
            }

            // AccessibleObject
            public object Navigate(MonoAccessibleNavigation direction)
            {
                return null;
            }

            #endregion Public Methods

            #region EnterEditMode

            public bool EnterEditMode()
            {
                return this.IsInEditMode;
            }

            #endregion EnterEditMode

            protected internal virtual MonoUIElement GetChildUIElement(object child)
            {
                return null;
            }

            private bool IsDroppedDown(EmbeddableEditorAccessibleObject.DropDownButtonAccessibleObject dropdownButton)
            {
                // An accessible object that is not in edit mode always reports closed, whatever
                // the editor's own state.
                return this.IsInEditMode && this.Editor.IsDroppedDown;
            }

            #region CacheUIElement/ReleaseCachedUIElement

			protected void CacheUIElement()
			{
				// The count goes up on every call, and ReleaseCachedUIElement
				// never takes it below zero.
				++this.cacheUIElementCount;
			}

			protected void ReleaseCachedUIElement()
			{
                if (this.cacheUIElementCount == 0)
                    return;

				--this.cacheUIElementCount;
			}

            #endregion // CacheUIElement/ReleaseCachedUIElement

            #region PerformChildNavigation

            /// <summary>
            /// called by the child element's GetNext virtual method when navigating between children elements
            /// </summary>
            protected internal virtual object PerformChildNavigation(object child, MonoAccessibleNavigation direction )
            {
                return null;
            }

            #endregion PerformChildNavigation

            #region IndexOf

            /// <summary>
            /// Called by child to support PerformNavigate
            /// </summary>
            protected virtual int IndexOf(object child)
            {
                return -1;
            }

            #endregion IndexOf

            protected bool CanContainFocusedItem()
            {
                return false;
            }

            #region EditorChildAccessibleObject Class

            /// <summary>
            /// Base class for the accessible objects of the child parts of an embeddable element.
            /// </summary>
            public abstract class EditorChildAccessibleObject
			{
                private EmbeddableEditorAccessibleObject parent;
                private object parentObject;
                private Rectangle bounds;

                protected MonoUIElement UIElement
                {
                    get { return this.parent.GetChildUIElement(this); }
                }

                internal EmbeddableEditorAccessibleObject InternalParent
                {
                    get { return this.parent; }
                }

                public object Parent
                {
                    get => this.parentObject;
                    set => this.parentObject = value;
                }

                public Rectangle Bounds
                {
                    get => this.bounds;
                    set => this.bounds = value;
                }

                public EditorChildAccessibleObject(EmbeddableEditorAccessibleObject parent)
                {
                    this.parent = parent;
                }

                protected MonoControl GetMarshallingControl()
                {
                    return new MonoControl();
                }

                public int GetChildCount()
                {
                    return 0;
                }

                public object Navigate(object direction)
                {
                    return null;
                }
			}

            #endregion // EditorChildAccessibleObject Class

            #region DropDownButtonAccessibleObject Class

            protected class DropDownButtonAccessibleObject : EmbeddableEditorAccessibleObject.EditorChildAccessibleObject
            {
                private string name;
                private string defaultAction;
                private bool canPerformDefaultAction;

                #region Public Properties

                // AccessibleObject
                public MonoAccessibleRole Role
                {
                    get { return MonoAccessibleRole.ButtonDropDown; }
                }

                public MonoAccessibleStates State
                {
                    get { return MonoAccessibleStates.None; }
                }

                public string Name
                {
                    get => this.name;
                    set => this.name = value;
                }

                public string DefaultAction
                {
                    get => this.defaultAction;
                    set => this.defaultAction = value;
                }

                protected bool CanPerformDefaultAction
                {
                    get => this.canPerformDefaultAction;
                    set => this.canPerformDefaultAction = value;
                }

                #endregion // Public Properties

                #region Inherited Properties

                protected virtual bool IsDroppedDown
                {
                    get
                    {
                        return this.InternalParent.IsDroppedDown(this);
                    }
                }

                #endregion // Inherited Properties

                public DropDownButtonAccessibleObject(EmbeddableEditorAccessibleObject parent) : base(parent)
                {
                }

                #region Public Methods

                // AccessibleObject
                public void DoDefaultAction()
                {
                    EmbeddableEditorAccessibleObject parent = this.InternalParent;

                    // The drop-down is toggled only when the parent reports edit mode. Otherwise
                    // the default action does nothing.
                    if ( !parent.EnterEditMode() )
                        return;

                    if ( !this.IsDroppedDown )
                        parent.Editor.DropDown();
                    else
                        parent.Editor.CloseUp();
                }

                #endregion // Public Methods
            }
            #endregion DropDownButtonAccessibleObject Class

            #region InkPopupButtonAccessibleObject Class

            protected class InkPopupButtonAccessibleObject : EmbeddableEditorAccessibleObject.DropDownButtonAccessibleObject
            {
                private object inkProvider;
                private string name;
                private string defaultAction;

                protected override bool IsDroppedDown
                {
                    // An ink pop-up button never reports a dropped-down state.
                    get{ return false; }
                }

                private object InkProvider
                {
                    get => this.inkProvider;
                    set => this.inkProvider = value;
                }

                public string Name
                {
                    get => this.name;
                    set => this.name = value;
                }

                public string DefaultAction
                {
                    get => this.defaultAction;
                    set => this.defaultAction = value;
                }

                public InkPopupButtonAccessibleObject(EmbeddableEditorAccessibleObject parent) : base(parent)
                {
                }

                public void DoDefaultAction()
                {
                }
            }
            #endregion InkPopupButtonAccessibleObject Class

            #region SpinButtonAccessibleObject Class

            /// <summary>
            /// Accessibility object exposed by <see cref="MonoEmbeddableEditorBase"/> instances' spin button
            /// </summary>
            protected class SpinButtonAccessibleObject : EmbeddableEditorAccessibleObject.EditorChildAccessibleObject
            {
                #region Public Properties

                // AccessibleObject
                public MonoAccessibleRole Role
                {
                    get { return MonoAccessibleRole.SpinButton; }
                }

                public MonoAccessibleStates State
                {
                    get { return MonoAccessibleStates.None; }
                }

                #endregion // Public Properties

                // CONSTRUCTORS
                //
                public SpinButtonAccessibleObject(EmbeddableEditorAccessibleObject parent) : base(parent)
                {
                }

                #region Public Methods

                // AccessibleObject
                public object GetChild(int index)
                {
                    return null;
                }

                // AccessibleObject
                public int GetChildCount()
                {
                    // Two children, the increment item and the decrement item.
                    return 2;
                }

                protected internal virtual void DoDefaultAction(bool increment)
                {
                }

                protected internal virtual bool CanSpin( bool increment )
                {
                    return true;
                }

                protected internal virtual MonoUIElement GetSpinElement( bool increment )
                {
                    return null;
                }

                #endregion // Public Methods

                internal class SpinButtonItemAccessibleObject
                {
                    private bool isMoreButton;
                    private SpinButtonAccessibleObject parent;
                    private string name;
                    private Rectangle bounds;
                    private MonoAccessibleStates state;
                    private string defaultAction;
                    private bool canPerformDefaultAction;

                    public MonoAccessibleRole Role
                    {
                        get { return MonoAccessibleRole.PushButton; }
                    }

                    public object Parent
                    {
                        get{ return null; }
                    }

                    public string Name
                    {
                        get => this.name;
                        set => this.name = value;
                    }

                    public Rectangle Bounds
                    {
                        get => this.bounds;
                        set => this.bounds = value;
                    }

                    public MonoAccessibleStates State
                    {
                        get => this.state;
                        set => this.state = value;
                    }

                    public string DefaultAction
                    {
                        get => this.defaultAction;
                        set => this.defaultAction = value;
                    }

                    protected bool CanPerformDefaultAction
                    {
                        get => this.canPerformDefaultAction;
                        set => this.canPerformDefaultAction = value;
                    }

                    internal SpinButtonItemAccessibleObject(SpinButtonAccessibleObject parent, bool isMoreButton)
                    {
                        this.parent = parent;
                        this.isMoreButton = isMoreButton;
                    }

                    protected MonoControl GetMarshallingControl()
                    {
                        return null;
                    }

                    public void DoDefaultAction()
                    {
                        // The isMoreButton flag is passed as the increment argument, so the "more"
                        // item spins upward.
                        this.parent.DoDefaultAction(this.isMoreButton);
                    }

                    public object Navigate( MonoAccessibleNavigation direction )
                    {
                        return null;
                    }
                }
            }

            #endregion SpinButtonAccessibleObject Class

            #region ValueListAccessibleObject Class

            protected class ValueListAccessibleObject : EmbeddableEditorAccessibleObject.EditorChildAccessibleObject
            {
                private string name;

                #region Public Properties

                // AccessibleObject
                public Rectangle Bounds
                {
                    get{ return Rectangle.Empty; }
                }

                // AccessibleObject
                public MonoAccessibleRole Role
                {
                    get{ return MonoAccessibleRole.List; }
                }

                public string Name
                {
                    get => this.name;
                    set => this.name = value;
                }

                #endregion // Public Properties

                #region Public Methods

                // AccessibleObject
                public ValueListAccessibleObject(EmbeddableEditorAccessibleObject parent) : base(parent)
                {
                }

                // AccessibleObject
                public int GetChildCount()
                {
                    return 0;
                }

                // AccessibleObject
                public object GetFocused()
                {
                    return null;
                }

                // AccessibleObject
                public object GetSelected()
                {
                    return null;
                }

                // AccessibleObject
                public object GetChild(int index)
                {
                    return null;
                }

                #endregion // Public Methods

                #region Internal Methods

                internal string GetChildItemName(int index)
                {
                    return string.Empty;
                }

                internal void DoDefaultAction(int index)
                {
                }

                #endregion Internal Methods

                internal class ValueListItemAccessibleObject
                {
                    private EmbeddableEditorAccessibleObject.ValueListAccessibleObject parent;
                    private int index;
                    private string name;

                    internal int Index
                    {
                        get{ return this.index; }
                    }

                    public object Parent
                    {
                        get{ return null; }
                    }

                    public Rectangle Bounds
                    {
                        get{ return Rectangle.Empty; }
                    }

                    public MonoAccessibleRole Role
                    {
                        get{ return MonoAccessibleRole.ListItem; }
                    }

                    public MonoAccessibleStates State
                    {
                        get{ return MonoAccessibleStates.None; }
                    }

                    public string Name
                    {
                        get => this.name;
                        set => this.name = value;
                    }

                    public string DefaultAction
                    {
                        get{ return "AccessibleActionSelectValueListItem" ; }
                    }

                    protected bool CanPerformDefaultAction
                    {
                        get{ return false; }
                    }

                    #region Public Methods

                    internal ValueListItemAccessibleObject( EmbeddableEditorAccessibleObject.ValueListAccessibleObject parent, int index)
                    {
                        this.parent = parent;
                        this.index = index;
                    }

                    protected MonoControl GetMarshallingControl()
                    {
                        return null;
                    }

                    // AccessibleObject
                    public int GetChildCount()
                    {
                        return 0;
                    }

                    public object Navigate( MonoAccessibleNavigation direction )
                    {
                        return null;
                    }

                    public void DoDefaultAction()
                    {
                        // The item forwards its own index, so the list performs the action for the
                        // entry this item represents.
                        this.parent.DoDefaultAction(this.index);
                    }

                    #endregion // Public Methods
                }
            }

            #endregion ValueListAccessibleObject Class
        }
        #endregion EmbeddableEditorAccessibleObject Class

        #region EditorSizeInfo

        /// <summary>
        /// Class that has information that's used for measuring the item.
        /// </summary>
        /// <remarks>
        /// <p class="body">This is a value type, which means it has value semantics. Value
        /// types are copied when they are passed by value.</p>
        /// </remarks>
        protected internal struct EditorSizeInfo
        {
            private object owner;
            private object ownerContext;
            private bool valueOnly;
            private bool full;
            private bool includeBorders;
            private int maxTextWidth;
            private int maxHeight;
		    private bool isToolTip;

            /// <summary>
            /// Gets the owner associated with the embeddable editor.
            /// </summary>
            /// <remarks>
            /// <p class="body">There are situations where a owner will not be specified and this property will return null.</p>
            /// </remarks>
		    public object Owner
            {
                get { return this.owner; }
            }

            /// <summary>
            /// Gets a class that corresponds with the context the editor is being used in.
            /// </summary>
            public object OwnerContext
            {
                get { return this.ownerContext; }
            }

            /// <summary>
            /// Gets whether the editing element should be sized to it's value or to conform to other rows.
            /// </summary>
            public bool ValueOnly
            {
                get { return this.valueOnly; }
            }

            /// <summary>
            /// Gets whether the sizing is being done for purposes of the embedded editor control.
            /// </summary>
            public bool Full
            {
                get { return this.full; }
		    }

            /// <summary>
            /// Gets whether to include the borders in the calculations.
            /// </summary>
		    public bool IncludeBorders
            {
                get { return this.includeBorders; }
            }
            
            /// <summary>
            /// Gets/sets the maximum text width.
            /// </summary>
            public int MaxTextWidth
            {
			    get { return this.maxTextWidth; }
			    set { this.maxTextWidth = value; }
		    }

            /// <summary>
            /// Gets/sets the maximum height.
            /// </summary>
		    public int MaxHeight
            {
			    get { return this.maxHeight; }
			    set { this.maxHeight = value; }
            }

		    /// <summary>
		    /// Gets a value indicating if edit mode element is returned for a tool tip.
		    /// </summary>
		    public bool IsToolTip
            {
                get { return this.isToolTip; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="EditorSizeInfo"/> struct.
            /// </summary>
            /// <param name="owner">The owner.</param>
            /// <param name="ownerContext">The owner context.</param>
            /// <param name="valueOnly">if true, and not full then we only want our value.</param>
            /// <param name="full">if true and not valueOnly then we need a full height.</param>
            /// <param name="includeBorders">if true, than borders are included in the calculation. </param>
            /// <param name="isToolTip">if true, then edit mode control that is returned is a tool tip instead. This is done to make sure the appearance 
            /// is taken from the tool tip instead of the control over which the tool tip is being shown.</param>
            public EditorSizeInfo(object owner, object ownerContext, bool valueOnly, bool full, bool includeBorders, bool isToolTip)
            {
                this.ownerContext = ownerContext;
                this.owner = owner;
                this.valueOnly = valueOnly;
                this.full = full;
                this.includeBorders = includeBorders;
			    this.isToolTip = isToolTip;
			    // Zero is the starting value for both limits until a caller assigns one.
			    this.maxHeight = 0;
			    this.maxTextWidth = 0;
            }
	    }

        #endregion EditorSizeInfo

        #region EmbeddableEditorComponentConverter Class

        /// <summary>
        /// Class that returns a list of allowable controls for a particular embeddable editor
        /// </summary>
        public class EmbeddableEditorComponentConverter : System.ComponentModel.ReferenceConverter
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="EmbeddableEditorComponentConverter"/> class.
            /// </summary>
            /// <param name="type">The type.</param>
            public EmbeddableEditorComponentConverter(Type type)
                : base(type)
            {
            }

            /// <summary>
            /// The value is allowed if the value is null, or a component when a context is given.
            /// </summary>
            /// <param name="context">Provides a format context.</param>
            /// <param name="value">The value.</param>
            /// <returns>true if the value is allowed; false otherwise</returns>
            protected override bool IsValueAllowed(System.ComponentModel.ITypeDescriptorContext context, object value)
            {
                // if the value is null, its allowed
                //
                if (value == null)
                {
                    // Null is accepted so the property can be cleared.
                    return true;
                }

                // value must be a component.
                System.ComponentModel.Component comp = value as System.ComponentModel.Component;
                if (comp == null)
                {
                    return false;
                }

                // and context must be specified to determine the allowed elements
                if (context == null)
                {
                    // Without a context the allowed components cannot be determined, so any
                    // component is rejected.
                    return false;
                }

                return true;
            }
        }

        #endregion EmbeddableEditorComponentConverter Class

        #endregion Embedded Classes
    }
}
