using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Combo tool whose value, text, max length, auto-complete and drop-down style live in extra
    /// shared props, so instances built from one root tool share them.
    /// </summary>
    public class ComboBoxTool : ToolBase
    {
        private readonly ComboBoxToolWidget m_widget; //our widget.
        private MonoValueList m_valueList;
        private bool m_isInEditMode;

        /// <summary>
        /// The <see cref="ComboBoxToolExtraSharedProps"/> instance stored in the Tool.
        /// </summary>
        private class ComboBoxToolExtraSharedProps : SubObjectBase
        {

            #region Private Vars

            /// <summary>
            /// The tool these props report changes through; when the tool has a root tool this is
            /// the root, so notifications go to the root rather than the accessing instance.
            /// </summary>
            private readonly ComboBoxTool owningTool;
            private MonoValueList valueList;
            private MonoDropDownStyle dropDownStyle;
            private object toolValue;
            private bool autoComplete;
            /// <summary>
            /// Internal field rather than private, so code elsewhere in the assembly can write it
            /// without raising the MaxLength change notification.
            /// </summary>
            internal int maxLength;
            private string text;

            #endregion //Private Vars

            #region Constructor

            internal ComboBoxToolExtraSharedProps(ComboBoxTool owningTool)
            {
                this.owningTool = owningTool;

                // The style default is taken from the owning tool's virtual property, so a
                // subclass can change it before any set.
                this.dropDownStyle = owningTool.DefaultDropDownStyle;

                // Initialize AutoComplete before it is used in the getter method.
                this.autoComplete = owningTool.AutoCompleteDefaultValue;
            }

            #endregion Constructor

            #region MaxLength

            /// <summary>
            /// The maximum length of the text that can be entered.
            /// </summary>
            internal int MaxLength
            {
                get { return this.maxLength; }
                set
                {
                    // Same-value writes return early, so no property change is raised when nothing
                    // changed.
                    if (value == this.maxLength)
                        return;

                    this.maxLength = value;

                    this.owningTool.CallNotifyPropChange(PropertyIds.MaxLength);
                }
            }

            #endregion //MaxLength

            #region Text

            public string Text
            {
                get { return this.text; }
                set { this.text = value; }
            }

            /// <summary>
            /// The tool argument is put in the event args, and can differ from the owning tool when
            /// props are shared with a root tool.
            /// </summary>
            internal void SetText(string value, ToolBase tool)
            {
                // A null or equal text is ignored; the notify and event below run only on a real
                // change.
                if (this.Text == value)
                    return;

                this.Text = value;

                this.owningTool.CallNotifyPropChange(PropertyIds.Text);

                // Without a toolbars manager only the property notification is raised, not the
                // ToolValueChanged event.
                if (null == this.owningTool.ToolbarsManager)
                    return;

                this.owningTool.ToolbarsManager.FireEvent(ToolbarEventIds.ToolValueChanged, new ToolEventArgs(tool));
            }

            #endregion //Text

            #region AutoComplete

            /// <summary>
            /// Flag for enabling or disabling the automatic appending of the remaining portion of the matched value in the dropdown into the textbox when the 
            /// first few characters that were originally typed are matched to a value in the list. After the characters appended this way, they remain highlighted, so that
            /// as the user contintues typing, the highlighted characters are overwritten by the typing.
            /// </summary>
            internal bool AutoComplete
            {
                get { return this.autoComplete; }
                set
                {
                    if (value == this.autoComplete)
                        return;

                    this.autoComplete = value;

                    this.owningTool.CallNotifyPropChange(PropertyIds.AutoComplete);
                }
            }

            #endregion //AutoComplete

            #region Miscellaneous

            #region OnDispose

            /// <summary>
            /// Cleanup code, when the ExtraSharedProps get disposed.
            /// </summary>
            protected override void OnDispose()
            {
                this.DisposeValueList();

                base.OnDispose();
            }

            #endregion //OnDispose

            #region DisposeValueList

            private void DisposeValueList()
            {
                if (this.valueList == null)
                    return;

                // Unhooks SubObjectPropChangeHandler, while the getter and setter hook the owning
                // tool's handler instead; the two handlers are not matched here.
                this.valueList.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                this.valueList.Dispose();
                // Cleared so a later ValueList read creates a fresh list rather than handing back
                // a disposed one.
                this.valueList = null;
            } 

            #endregion //DisposeValueList

            #region ShouldSerializeValueList

            /// <summary>
            /// Helper method for determing if the value list should be serialized.
            /// </summary>
            /// <returns>True, if the value list should be serialized.</returns>
            protected internal bool ShouldSerializeValueList()
            {
                return this.valueList != null;
            }

            #endregion //ShouldSerializeValueList  

            #region ShouldSerializeValue

            /// <summary>
            /// Helper method for determing if the value should be serialized.
            /// </summary>
            /// <returns>True, if there is a value and its type is serializable.</returns>
            internal bool ShouldSerializeValue()
            {
                // A value whose runtime type is not serializable is left out, so saving does not
                // fail on it.
                return this.toolValue != null && this.toolValue.GetType().IsSerializable;
            }

            #endregion //ShouldSerializeValue

            #endregion //Miscellaneous

            #region ValueList

            #region ValueList

            internal MonoValueList ValueList
            {
                get
                {
                    // Created lazily on first read, so reading ValueList never returns null.
                    if (this.valueList == null)
                    {
                        this.valueList = new MonoValueList();
                        this.valueList.SubObjectPropChanged += this.owningTool.GetSubObjectPropChangeHandler();
                    }

                    ToolbarsManager mgr = this.owningTool.ToolbarsManager;

                    // Appearances are wired only once a manager exists and the list has none, so a
                    // list read before the tool is added to a manager gets them on a later read.
                    if (null != mgr && null == this.valueList.Appearances)
                        this.valueList.InitAppearances(mgr.Appearances);

                    return this.valueList;
                }
                set
                {
                    // Assigning the current list again returns early and does not hook its handler
                    // a second time.
                    if (value == this.valueList)
                        return;

                    // The old list is unhooked first, so it stops forwarding changes to this tool
                    // after it is replaced.
                    if (this.valueList != null)
                        this.valueList.SubObjectPropChanged -= this.owningTool.GetSubObjectPropChangeHandler();

                    this.valueList = value;

                    if (this.valueList != null)
                        this.valueList.SubObjectPropChanged += this.owningTool.GetSubObjectPropChangeHandler();

                    ToolbarsManager mgr = this.owningTool.ToolbarsManager;

                    if (null != this.valueList && null == this.valueList.Appearances && null != mgr)
                        this.valueList.InitAppearances(mgr.Appearances);

                    this.owningTool.CallNotifyPropChange(PropertyIds.ValueList);
                }
            } 

            #endregion //ValueList

            #endregion // ValueList

            #region DropDownStyle

            /// <summary>
            /// Sets/gets the style of the drop down associated with the combo.
            /// </summary>
            internal MonoDropDownStyle DropDownStyle
            {
                get { return this.dropDownStyle; }
                set
                {
                    if (value == this.dropDownStyle)
                        return;

                    // Undefined enum values, such as casts of arbitrary integers, are rejected
                    // before the field changes.
                    if (!Enum.IsDefined(typeof(MonoDropDownStyle), value))
                        throw new InvalidEnumArgumentException("LE_V2_Exception_2");

                    this.dropDownStyle = value;

                    this.owningTool.CallNotifyPropChange(PropertyIds.DropDownStyle);
                }
            }

            #endregion //DropDownStyle

            #region Value

            internal object Value
            {
                get { return this.toolValue; } 
            }

            internal void SetValue(object value, ComboBoxTool tool)
            {
                // Object.Equals compares by value, so a boxed value equal to the current one
                // raises no event; null equals null.
                if (Object.Equals(value, this.toolValue))
                    return;

                this.toolValue = value;

                ToolbarsManager mgr = this.owningTool.ToolbarsManager;

                if (null == mgr)
                    return;

                mgr.FireEvent(ToolbarEventIds.ToolValueChanged, new ToolEventArgs(tool));
            } 

            #endregion //Value
        }

        /// <summary>
        /// The widget is made in the constructor and is readonly, so Widget is never null for this
        /// tool.
        /// </summary>
        public ComboBoxTool(string key)
            : base(key)
        {
            this.m_widget = new ComboBoxToolWidget(this);

            this.Editor = new MonoEditorWithMask();
        }

        /// <summary>
        /// The valuelist for this tool.
        /// </summary>
        public virtual MonoValueList ValueList
        {
            // This property uses its own field, not the shared props' ValueList, so the two lists
            // are separate objects.
            get { return this.m_valueList; }
            set { this.m_valueList = value; }
        }

        #region SelectedIndex

        /// <summary>
        /// The index of the selected value.
        /// </summary>
        /// <remarks>
        /// <p class="body">Value is -1 if no item is selected.</p>
        /// </remarks>
        [Browsable(false)]
        public int SelectedIndex
        {
            // Throws if ValueList has not been set, since this reads the m_valueList field without
            // a null check.
            get { return this.ValueList.SelectedItemIndex; }
            set
            {
                // A different index shows that item's value (-1 clears it), is stored in the list
                // and raises the SelectedIndex notification.
                if (value == this.SelectedIndex)
                    return;

                this.Value = value < 0 ? null : this.ValueList.ValueListItems[value].DataValue;
                this.ValueList.SelectedItemIndex = value;
                this.NotifyPropChange(PropertyIds.SelectedIndex);
            }
        }

        #endregion // SelectedIndex

        internal override ToolWidget Widget
        {
            get { return this.m_widget; }
        }

        // The combo's own props take the slot after the base class's.
        protected override int ExtraSharedPropsCount
        {
            get { return base.ExtraSharedPropsCount + 1; }
        }

        // The extra shared props are instantiated on first access.
        private ComboBoxTool.ComboBoxToolExtraSharedProps ExtraSharedProps
        {
            get
            {
                // The slot index is the base class's ExtraSharedPropsCount, so this class's props
                // sit just after those used by the base.
                ComboBoxTool.ComboBoxToolExtraSharedProps esp = this.GetExtraSharedProps(base.ExtraSharedPropsCount) as ComboBoxTool.ComboBoxToolExtraSharedProps;

                if (null == esp)
                {
                    // When a root tool exists the props are built around it, so changes notify and
                    // fire through the root.
                    esp = this.SharedProps.RootTool != null ? new ComboBoxTool.ComboBoxToolExtraSharedProps(this.SharedProps.RootTool as ComboBoxTool) : new ComboBoxTool.ComboBoxToolExtraSharedProps(this);

                    this.SetExtraSharedProps(esp, base.ExtraSharedPropsCount);
                }

                return esp;
            }
        }

        #region IsInEditMode

        /// <summary>
        /// Sets/gets whether the widget is in edit mode.
        /// </summary>
        [DefaultValue(true)]
        public bool IsInEditMode
        {
            get { return this.m_isInEditMode; }
            set
            {
                this.m_isInEditMode = value;
                if (value)
                    this.m_widget.EnterEditMode();
            }
        }

        #endregion // IsInEditMode

        #region Value

        /// <summary>
        /// The data value associated with the <see cref="ComboBoxTool"/>'s writable area.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property returns the value held by the tool's widget.</p>
        /// </remarks>
        public object Value
        {
            get
            {
                ComboBoxToolWidget widget = this.Widget as ComboBoxToolWidget;

                if (null != widget)
                {
                    return widget.Value;
                }
                else return null;
            }
            set
            {
                //If we already have this value, we bail out
                if (this.ExtraSharedProps.Value == value)
                {
                    return;
                }

                // Outside edit mode the text for the value is looked up; in edit mode
                // the value is passed on to the widget.
                if (false == this.IsInEditMode)
                {
                    // get the text associated with the specified value
                    int index = 0;

                    if (this.ValueList != null)
                    {
                        string newVal = this.ValueList.GetText(value, ref index);

                        // Text is updated when the found index lies inside the item list; a value
                        // the list does not hold shows as its own text only where the user may type.
                        if (index >= 0 && index < this.ValueList.ValueListItems.Count)
                            this.InternalSetText(newVal);
                        else if (this.DropDownStyle == MonoDropDownStyle.DropDown)
                            this.InternalSetText(value?.ToString());
                    }
                    else if (value == null)
                        this.InternalSetText(null);
                    else
                    {
                        // With no list, a one-item list is made from the value.
                        this.ValueList = new MonoValueList();
                        this.ValueList.ValueListItems.Add(value, value.ToString());
                        this.InternalSetText(value.ToString());
                    }
                }
                else
                {
                    ComboBoxToolWidget widget = this.Widget as ComboBoxToolWidget;

                    if (null != widget)
                        widget.Value = value;
                }

                // Always set the tool's internal value, even in edit mode.
                this.ExtraSharedProps.SetValue(value, this);
            }
        }

        internal void InternalSetText(string newVal)
        {
            // The ExtraSharedProps getter creates the props when missing, so this check is never
            // true.
            if (ExtraSharedProps == null)
                return;

            // Written to the property directly, so no Text notification or ToolValueChanged event
            // is raised, unlike SetText.
            ExtraSharedProps.Text = newVal;

            ComboBoxToolWidget widget = this.Widget as ComboBoxToolWidget;

            if (null != widget)
                widget.Value = newVal;
        }
        #endregion // Value

        #region Text

        /// <summary>
        /// Obtain the contents of the <see cref="ComboBoxTool"/>.
        /// </summary>
        public string Text
        {
            // The widget's entry is the tool's editor, so the text shown and typed there is the
            // tool's text.
            get { return this.m_widget.Text; }
            set
            {
                // In edit mode, in DropDownList style only text that matches a list item is
                // accepted; unknown text turns into an empty string before it is stored below.
                if (this.IsInEditMode && this.DropDownStyle == MonoDropDownStyle.DropDownList)
                {
                    int index = -1;
                    this.ValueList.GetValue(value, ref index);
                    if (-1 == index)
                        value = string.Empty;
                }

                // Runs in every case, so the entry, the stored text and the change events follow
                // even when not in edit mode.
                this.m_widget.Text = value;
                this.ExtraSharedProps.SetText(value, this);
            }
        }

        #endregion // Text

        #region MaxLength
		
        /// <summary>
        /// The maximum length of the text that can be entered.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return this.ExtraSharedProps.MaxLength;
            }
            set
            {
                this.ExtraSharedProps.MaxLength = value;
            }
        }

        #endregion //MaxLength
        
        #region AutoComplete

        /// <summary>
        /// Flag for enabling or disabling the automatic appending of the remaining portion of the matched value in the dropdown into the textbox when the 
        /// first few characters that were originally typed are matched to a value in the list. After the characters appended this way, they remain
        /// highlighted, so that as the user contintues typing, the highlighted characters are overwritten by the typing.
        /// </summary>
        public bool AutoComplete
        {
            get
            {
                return this.ExtraSharedProps.AutoComplete;
            }
            set
            {
                this.ExtraSharedProps.AutoComplete = value;
            }
        }

        #endregion //AutoComplete
        
        #region DropDownStyle

        /// <summary>
        /// Sets/gets the style of the drop down associated with the combo.
        /// </summary>
        public MonoDropDownStyle DropDownStyle
        {
            get
            {
                return this.ExtraSharedProps.DropDownStyle;
            }
            set
            {
                this.ExtraSharedProps.DropDownStyle = value;
            }
        }

        /// <summary>
        /// Default value of the DropDownStyle property.
        /// </summary>
        protected internal virtual MonoDropDownStyle DefaultDropDownStyle
        {
            get
            {
                // DropDownList is the default style, so typed text must match a list item in edit
                // mode unless a subclass overrides this.
                return MonoDropDownStyle.DropDownList;
            }
        }
        #endregion //DropDownStyle
        #region AutoCompleteDefaultValue
        /// <summary>
        /// Default value of the AutoComplete property.
        /// </summary>
        protected internal virtual bool AutoCompleteDefaultValue
        {
            get
            {
                return false;
            }
        }

        #endregion //AutoCompleteDefaultValue
    }
}
