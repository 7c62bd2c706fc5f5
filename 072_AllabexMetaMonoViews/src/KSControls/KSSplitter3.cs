/*
 * Builds a two-pane split layout inside a panel. Two KSSplitPanel children are docked with a
 * MonoSplitter between them, arranged by the schema's "orientation" attribute and by an extend
 * attribute on the second panel's own schema. The four-argument Initialize records the schema and
 * both panels, then applies the schema attributes and size scaling through KSControlMixin.
 * AddPanels does the docking and stores the splitter it creates. AddPanels works on its arguments
 * rather than on Panel1 and Panel2, and both panels need a non-null Schema there.
 */
using System;
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using System.Drawing;
using Allabex.Core.MonoControls.SplitContainer;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSSplitter3 : KSPanel, IKSControl
    {

        #region Constants

        public const String SPLIT_CONTROL_CODE = "SPLITCONTROL";

        #endregion

        #region Private members

        /// <summary>
        /// Panes of the split, set by the four-argument Initialize; AddPanels neither reads nor
        /// updates them.
        /// </summary>
        private KSPanel _panel1;
        private KSPanel _panel2;

        /// <summary>
        /// Holds the splitter created by the latest AddPanels call.
        /// </summary>
        private MonoSplitter _splitter;

        private String _profileKey;
        private ControlSchema2 _controlSchema;
        private DocumentEditOutcomeInfo _outcomeInfo;
        private KSControlsCollection _ksControls;
        private IKSControl _labelControl;
        private String _bindingPropertyName;
        private Boolean _allowEmpty;
        private Boolean _readOnly;
        private Boolean _isClassicStyle;
        private Boolean _altVisible;

        #endregion

        #region Public memebers

        /// <summary>
        /// Typed as KSPanel, so it also holds the KSSplitPanel instances that Initialize passes in.
        /// </summary>
        public KSPanel Panel1
        {
            get
            {
                return _panel1;
            }
            set
            {
                _panel1 = value;
            }
        }

        public KSPanel Panel2
        {
            get
            {
                return _panel2;
            }
            set
            {
                _panel2 = value;
            }
        }

        public MonoSplitter Splitter
        {
            get
            {
                return _splitter;
            }
            set
            {
                _splitter = value;
            }
        }

        #endregion

        #region IKSControl

        #region Properties
        /// <summary>
        /// Reports true whatever is assigned, because the setter discards its value.
        /// </summary>
        public Boolean ProfileEnabled
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        [Browsable(false)]
        public String ProfileKey
        {
            get
            {
                return _profileKey;
            }
            set
            {
                _profileKey = value;
            }
        }

        [Browsable(false)]
        public ControlSchema2 Schema
        {
            get
            {
                return _controlSchema;
            }
            set
            {
                _controlSchema = value;
            }
        }

        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get
            {
                return _outcomeInfo;
            }
            set
            {
                _outcomeInfo = value;
            }
        }

        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get
            {
                return _ksControls;
            }
            set
            {
                _ksControls = value;
            }
        }

        [Browsable(false)]
        public IKSControl LabelControl
        {
            get
            {
                return _labelControl;
            }
            set
            {
                _labelControl = value;
            }
        }

        /// <summary>
        /// Fixed at false; assignments are discarded.
        /// </summary>
        public Boolean IsBindable
        {
            get
            {
                return false;
            }
            set
            {

            }
        }

        [Browsable(false)]
        public String BindingPropertyName
        {
            get
            {
                return _bindingPropertyName;
            }
            set
            {
                _bindingPropertyName = value;
            }
        }

        [Browsable(false)]
        public Boolean AllowEmpty
        {
            get
            {
                return _allowEmpty;
            }
            set
            {
                _allowEmpty = value;
            }
        }

        /// <summary>
        /// Always false, independent of AllowEmpty.
        /// </summary>
        [Browsable(false)]
        public Boolean IsEmpty
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        public Boolean ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        /// <summary>
        /// Null until Schema is set, then the schema's own ObjectCode.
        /// </summary>
        [Browsable(false)]
        public String ObjectCode
        {
            get
            {
                return Schema == null ? null : Schema.ObjectCode;
            }
        }

        public Boolean IsClassicStyle
        {
            get
            {
                return _isClassicStyle;
            }
            set
            {
                _isClassicStyle = value;
            }
        }

        public Boolean AltVisible
        {
            get
            {
                return _altVisible;
            }
            set
            {
                _altVisible = value;
            }
        }

        /// <summary>
        /// Fixed at false; the setter ignores its value.
        /// </summary>
        public Boolean DictionaryEnabled
        {
            get
            {
                return false;
            }

            set
            {

            }
        }
        #endregion

        /// <summary>
        /// Sets the control up in a fixed order: a new empty KSControls, then the schema and both
        /// panels, then attributes, then size. A null controlSchema throws when its Attributes are
        /// read for ApplyAttributes, after Schema and the panels have already been assigned.
        /// </summary>
        public void Initialize(KSSplitPanel panel1, KSSplitPanel panel2, ControlSchema2 controlSchema, Size containerSize)
        {
            KSControls = new KSControlsCollection();

            this.Schema = controlSchema;

            this.Panel1 = panel1;

            this.Panel2 = panel2;

            KSControlMixin.ApplyAttributes(this, controlSchema.Attributes);

            // Runs after the attributes are applied, so scaling against containerSize sees
            // whatever those attributes changed on this control.
            KSControlMixin.AdjustRateSize(this, containerSize);

        }

        /// <summary>
        /// Docks the two panels and a new splitter into this panel. Each branch adds the filling
        /// panel first, the splitter second and the edge-docked panel last. The splitter is docked
        /// to the same edge as that last panel, so it sits between the two. Calling this again adds
        /// three more controls and replaces Splitter.
        /// </summary>
        public void AddPanels(KSSplitPanel panel1, KSSplitPanel panel2, ControlSchema2 controlSchema)
        {

            // Layout stays suspended while borders, scrolling, docking and the child list change,
            // so the panel is not re-laid out after each step.
            this.SuspendLayout();

            #region  Set the parameters
            // Both panels get no border and no auto-scroll, whichever branch is taken below.
            panel1.BorderStyle = MonoBorderStyle.None;

            panel1.AutoScroll = false;



            panel2.BorderStyle = MonoBorderStyle.None;

            panel2.AutoScroll = false;

            // Vertical only when the key exists and its value equals "Vertical" ignoring case. A
            // missing key or any other value, such as "horizontal", falls through to the
            // top/bottom arrangement.
            if (controlSchema.Attributes.ContainsKey("orientation") &&
                controlSchema.Attributes["orientation"].Equals("Vertical", StringComparison.OrdinalIgnoreCase))
            {
                // Only the presence of the key on panel2's schema is checked, not its value, and a
                // null panel2.Schema throws here. With the key, panel2 fills and panel1 is docked
                // left, so extra width goes to panel2.
                if (panel2.Schema.Attributes.ContainsKey("extendtoright"))
                {
                    panel2.Dock = MonoDockStyle.Fill;
                    this.Controls.Add(panel2);

                    MonoSplitter splitter = new MonoSplitter();
                    splitter.Dock = MonoDockStyle.Left;
                    this.Controls.Add(splitter);

                    panel1.Dock = MonoDockStyle.Left;
                    this.Controls.Add(panel1);

                    Splitter = splitter;
                }
                else
                {
                    // Default vertical case: panel1 fills and panel2 is docked right, so extra
                    // width goes to panel1.
                    panel1.Dock = MonoDockStyle.Fill;
                    this.Controls.Add(panel1);

                    MonoSplitter splitter = new MonoSplitter();

                    splitter.Dock = MonoDockStyle.Right;
                    this.Controls.Add(splitter);

                    panel2.Dock = MonoDockStyle.Right;
                    this.Controls.Add(panel2);

                    Splitter = splitter;
                }
            }
            else
            {
                // Horizontal counterpart: if "extendtobottom" is present on panel2's schema,
                // panel2 fills below a top-docked panel1, again checking the key only.
                if (panel2.Schema.Attributes.ContainsKey("extendtobottom"))
                {
                    panel2.Dock = MonoDockStyle.Fill;
                    this.Controls.Add(panel2);

                    MonoSplitter splitter = new MonoSplitter();
                    splitter.Dock = MonoDockStyle.Top;
                    this.Controls.Add(splitter);

                    panel1.Dock = MonoDockStyle.Top;
                    this.Controls.Add(panel1);
                    Splitter = splitter;
                }
                else
                {
                    // Default horizontal case: panel1 fills and panel2 is docked at the bottom.
                    panel1.Dock = MonoDockStyle.Fill;
                    this.Controls.Add(panel1);

                    MonoSplitter splitter = new MonoSplitter();
                    splitter.Dock = MonoDockStyle.Bottom;
                    this.Controls.Add(splitter);

                    panel2.Dock = MonoDockStyle.Bottom;
                    this.Controls.Add(panel2);

                    Splitter = splitter;
                }
            }

            #endregion

            // Passing false resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }

        public void LoadProfile()
        {
            if (!ProfileEnabled)
                return;
        }

        public void SaveProfile()
        {
            if (!ProfileEnabled)
                return;
        }

        public void ClearProfile()
        {

        }

        /// <summary>
        /// Unlike the four-argument overload, this only replaces KSControls; the schema, panels and
        /// size are left as they were.
        /// </summary>
        public void Initialize()
        {
            KSControls = new KSControlsCollection();
        }

        public void AdditionalTune()
        {

        }

        public void BindData()
        {

        }
        #endregion

        #region IKSControl Implicit Members

        /// <summary>
        /// Explicit interface member forwarding to the control's own Name, so both names are one
        /// value.
        /// </summary>
        String IKSControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion
    }
}
