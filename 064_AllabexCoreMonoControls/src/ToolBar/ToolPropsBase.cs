using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Abstract class that defines the base functionality for tool property objects.
    /// </summary>
    public abstract class ToolPropsBase : SubObjectBase
    {
        #region Private Vars

        private string m_caption = String.Empty;
        private ToolDisplayStyle m_displayStyle = ToolDisplayStyle.Default;
        private string m_keyTip;
        /// <summary>
        /// -1 marks the width as unset, and ResetWidth/ResetMinWidth/ResetMaxWidth restore it.
        /// </summary>
        private int m_width = -1;
        private int m_minWidth = -1;
        private int m_maxWidth = -1;

        #endregion Private Vars

        #region Constructor

        internal ToolPropsBase()
        {
        }

        #endregion Constructor

        #region Base class overrides

        /// <summary>
        /// OnSubObjectPropChanged( PropChangeInfo propChange)
        /// </summary>
        /// <param name="propChange">propChange</param>
        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
        }


        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return String.Empty;
        }

        #endregion Base class overrides

        #region Properties

        #region Public Properties

        #region Appearances

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasAppearancesSmall { get { return false; } }

        #endregion Appearances

        #region Caption

        /// <summary>
        /// Gets or sets the caption that appears for this tool.
        /// </summary>
        [Localizable(true)]
        public string Caption
        {
            get { return m_caption; }
            set
            {
                if (m_caption != value)
                {
                    VerifyCanBeModified();
                    m_caption = value;
                    NotifyPropChange(PropertyIds.Caption);
                }
            }
        }

        #endregion Caption

        #region DisplayStyle

        /// <summary>
        /// Gets or sets the style that is used to display this tool on a toolbar.
        /// </summary>
        /// <value>Must be a defined member of <see cref = "ToolDisplayStyle" />.</value>
        public ToolDisplayStyle DisplayStyle
        {
            get { return m_displayStyle; }
            set
            {
                if (value != m_displayStyle)
                {
                    VerifyCanBeModified();

                    // Checked only after the equality test, so assigning the current value never
                    // throws, even for an undefined value.
                    if (!Enum.IsDefined(typeof (ToolDisplayStyle), value))
                        throw new InvalidEnumArgumentException();

                    m_displayStyle = value;
                    NotifyPropChange(PropertyIds.DisplayStyle);
                }
            }
        }

        #endregion DisplayStyle

        #region KeyTip

        /// <summary>
        /// Gets or sets the activation keys for the tool.
        /// </summary>
        public string KeyTip
        {
            get { return m_keyTip; }
            set
            {
                if (value != m_keyTip)
                {
                    VerifyCanBeModified();
                    m_keyTip = value;
                    NotifyPropChange(PropertyIds.KeyTip);
                }
            }
        }

        #endregion KeyTip

        #region MaxWidth

        /// <summary>
        /// Gets or sets the maximum width of this <see cref="ToolBase"/>.
        /// </summary>
        public int MaxWidth
        {
            get
            {
                return m_maxWidth;
            }
            set
            {
                if (value != m_maxWidth)
                {
                    VerifyCanBeModified();
                    m_maxWidth = value;
                    NotifyPropChange(PropertyIds.MaxWidth);
                }
            }
        }

        #endregion MaxWidth

        #region MinWidth

        /// <summary>
        /// Gets or sets the minimum width of this <see cref="ToolBase"/>.
        /// </summary>
        public int MinWidth
        {
            get { return m_minWidth; }
            set
            {
                if (value != m_minWidth)
                {
                    VerifyCanBeModified();
                    m_minWidth = value;
                    NotifyPropChange(PropertyIds.MinWidth);
                }
            }
        }

        #endregion MinWidth

        #region Width

        /// <summary>
        /// Gets or sets the preferred width of this <see cref="ToolBase"/>. Default value is -1.
        /// </summary>
        public int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                if (value != m_width)
                {
                    VerifyCanBeModified();
                    m_width = value;
                    NotifyPropChange(PropertyIds.Width);
                }
            }
        }

        #endregion Width

        #endregion Public Properties

        #region Internal/Protected Properties

        /// <summary>
        /// Abstract class - implementations define the Tool property
        /// </summary>
        protected internal abstract ToolBase Tool { get; }

        /// <summary>
        /// Abstract class - implementations define the ToolbarsManager property
        /// </summary>
        protected internal abstract ToolbarsManager ToolbarsManager { get; }

        #endregion Internal/Protected Properties

        #endregion Properties

        #region Methods

        #region Public Methods

        #region ResetAppearancesSmall

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearancesSmall()
        {
        }

        #endregion ResetAppearancesSmall

        #region ResetCaption

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCaption()
        {
            this.Caption = String.Empty;
        }

        #endregion ResetCaption

        #region ResetDisplayStyle

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="DisplayStyle"/> property should be serialized.</returns>
        protected internal bool ShouldSerializeDisplayStyle()
        {
            return m_displayStyle != ToolDisplayStyle.Default;
        }

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDisplayStyle()
        {
            this.DisplayStyle = ToolDisplayStyle.Default;
        }

        #endregion ResetDisplayStyle

        #region ResetKeyTip

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="KeyTip"/> property should be serialized.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKeyTip()
        {
            // An empty string still serializes; only null counts as unset, matching ResetKeyTip.
            return !(m_keyTip == null);
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetKeyTip()
        {
            this.KeyTip = null;
        }

        #endregion ResetKeyTip

        #region ResetMaxWidth

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetMaxWidth()
        {
            this.MaxWidth = -1;
        }

        #endregion ResetMaxWidth

        #region ResetMinWidth

        /// <summary>
        /// Called by the property grid to determine if property needs to be serialized.
        /// </summary>
        /// <returns>Flag indicating whether the <see cref="MinWidth"/> property should be serialized.</returns>
        protected internal bool ShouldSerializeMinWidth()
        {
            // Not serialized while the props have no tool, even when a width has been set.
            return this.Tool != null && m_minWidth != -1;
        }


        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetMinWidth()
        {
            this.MinWidth = -1;
        }

        #endregion ResetMinWidth

        #region ResetWidth

        /// <summary>
        /// Called by the property grid to reset the properties value to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetWidth()
        {
            this.Width = -1;
        }

        #endregion ResetWidth

        #region Reset

        /// <summary>
        /// Resets all properties to their default values
        /// </summary>
        public virtual void Reset()
        {
            this.ResetAppearancesSmall();
            this.ResetCaption();
            this.ResetDisplayStyle();
            this.ResetMaxWidth();
            this.ResetMinWidth();
            this.ResetTag();
            this.ResetWidth();
            this.ResetKeyTip();
        }
        #endregion Reset

        #endregion Public Methods

        #region Internal Methods

        internal void BumpToolMetricsVersion()
        {
            // SharedProps bumps its own counter; other props forward to their tool's SharedProps,
            // and do nothing when no tool is attached.
            if (this is SharedProps)
                ((SharedProps)this).BumpMetricsVersion();
            else if (this.Tool != null)
                this.Tool.SharedProps.BumpMetricsVersion();
        }

        /// <summary>
        /// Called after tool instance has been set.
        /// </summary>
        internal virtual void Initialize(ToolBase localTool)
        {
        }


        /// <summary>
        /// Copies the property values of the specified Props object into this instance.
        /// </summary>
        /// <param name="sourceProps">Props object to copy property values from.</param>
        internal void InitializeFrom(ToolPropsBase sourceProps)
        {
            // Only caption and tag are copied; display style, key tip and widths keep this
            // instance's values.
            this.m_caption = sourceProps.Caption;
            this.InitializeTag(sourceProps.Tag);
        }


        /// <summary>
        /// Verifies if properties can be modified.
        /// </summary>
        internal void VerifyCanBeModified()
        {
        }

        #endregion Internal Methods

        #endregion Methods
    }
}
