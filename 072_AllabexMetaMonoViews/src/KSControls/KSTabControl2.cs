/*
 * Adapts a tab control to the IKSControl contract, holding the schema, outcome info, child
 * collection, label, binding name and flags in caller-set fields. Unlike the splitter controls, it
 * reports profiles as disabled. It also keeps DictionaryEnabled as a stored value that callers can
 * change. AdditionalTune takes the background colour from StyleManager, and Initialize replaces
 * the child collection with a new empty one.
 */
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using System;
using System.ComponentModel;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSTabControl2 : MonoTabControl, IKSControl
    {
        #region Constants

        public const String TAB_CONTROL_CODE = "TABCONTROL";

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
        /// <summary>
        /// Backing store for DictionaryEnabled; it starts false as the field default.
        /// </summary>
        private Boolean _dictionaryEnabled;

        #endregion

        #region IKSControl

        #region Properties

        /// <summary>
        /// Always false; the setter discards its value.
        /// </summary>
        [Browsable(false)]
        public Boolean ProfileEnabled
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
        /// Null until Schema is set, then the schema's own ObjectCode; it changes whenever Schema
        /// is replaced.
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
        /// Backed by a field, so an assigned value is returned by later reads, unlike the fixed
        /// value in the splitter controls.
        /// </summary>
        public Boolean DictionaryEnabled
        {
            get
            {
                return _dictionaryEnabled;
            }
            set
            {
                _dictionaryEnabled = value;
            }

        }

        #endregion
        #region Methods

        public void LoadProfile()
        {

        }

        public void SaveProfile()
        {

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

        /// <summary>
        /// Sets BackColor from StyleManager.BackColor each time it is called. It does not read
        /// Schema, so it can run before a schema is assigned.
        /// </summary>
        public void AdditionalTune()
        {
            this.BackColor = StyleManager.BackColor;
        }

        public void BindData()
        {

        }

        #endregion

        #region Ctor

        /// <summary>
        /// Adds no setup beyond the base tab control, so KSControls stays null until Initialize
        /// runs or a collection is assigned.
        /// </summary>
        public KSTabControl2()
        {

        }

        #endregion

        #region IKSControl Implicit Members

        /// <summary>
        /// Explicit interface member forwarding to the control's own Name, so the name seen through
        /// IKSControl and the control's name are one value.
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
        #endregion
    }
}
