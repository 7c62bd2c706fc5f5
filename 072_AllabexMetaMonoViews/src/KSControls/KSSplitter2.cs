/*
 * Adapts a split container to the IKSControl contract. Callers assign the schema, outcome info,
 * child collection, label, binding name and flags, and the control keeps each in a plain field.
 * Its only layout work is in AdditionalTune, which reads the schema's "orientation" attribute, so
 * Schema must be set before that call. Initialize replaces the child collection with a new empty
 * one. The control always reports itself as not bindable and not empty.
 */
using Allabex.Core.MonoControls;
using System;
using System.ComponentModel;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls.SplitContainer;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSSplitter2 : MonoSplitContainer, IKSControl
    {
        #region Constants

        public const String SPLIT_CONTROL_CODE = "SPLITCONTROL";

        #endregion

        #region Private Members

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

        #region IKSControl

        #region Properties

        /// <summary>
        /// Reports true whatever is assigned, because the setter discards its value. LoadProfile
        /// and SaveProfile therefore never leave through their guard.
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
        /// Follows Schema: it is null until a schema is assigned, then it is that schema's
        /// ObjectCode, so it changes whenever Schema is replaced.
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

        #region Methods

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
        /// Replaces KSControls with a fresh empty collection, so controls held by a previously
        /// assigned collection are no longer reachable through this property.
        /// </summary>
        public void Initialize()
        {
            KSControls = new KSControlsCollection();
        }
        #endregion

        /// <summary>
        /// Requires Schema to be set, because Schema.Attributes is read without a null check. Only
        /// a value equal to "Vertical" ignoring case selects vertical: "VERTICAL" gives Vertical,
        /// while "horizontal", "Vert" or any other value gives Horizontal.
        /// </summary>
        public void AdditionalTune()
        {

            if (Schema.Attributes.ContainsKey("orientation"))
            {

                this.Orientation = Schema.Attributes["orientation"].Equals("Vertical", StringComparison.OrdinalIgnoreCase) ?
                    MonoOrientation.Vertical : MonoOrientation.Horizontal;

            }
            else
            {
                // A missing key sets Horizontal explicitly rather than keeping any orientation
                // assigned earlier.
                this.Orientation = MonoOrientation.Horizontal;
            }
        }

        public void BindData()
        {

        }
        #endregion

        #region IKSControl Implicit Members

        /// <summary>
        /// Explicit interface member that forwards to the control's own Name, so the name seen
        /// through IKSControl and the control's name are the same value.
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
