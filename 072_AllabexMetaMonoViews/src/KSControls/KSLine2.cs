/*
 * Separator line that exposes the IKSControl surface, so it can be handled through the same
 * interface as the other controls described by a ControlSchema2. Every interface member is a
 * stored value, a fixed answer or an empty method. Calling the profile, Initialize, AdditionalTune
 * or BindData members in any order therefore leaves the line as KSSeparatorLine drew it.
 */
using System.ComponentModel;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSLine2 : KSSeparatorLine, IKSControl
    {
        #region Properties

        #region ProfileControl implementation

		/// <summary>
		/// Profiles are not supported: the getter is always false and the setter discards the
		/// value.
		/// </summary>
		public bool ProfileEnabled {
			get {
				return false;
			}
			set {

			}
		}

		private string _profilekey;
        [Browsable(false)]
        public string ProfileKey
        {
            get { return this._profilekey; }
            set { this._profilekey = value; }
        }

        #endregion

        /// <summary>
        /// Assigned by the caller; within this class only ObjectCode reads it.
        /// </summary>
        private ControlSchema2 _schema;
        [Browsable(false)]
        public ControlSchema2 Schema
        {
            get { return this._schema; }
            set { this._schema = value; }
        }

        private DocumentEditOutcomeInfo _outcomeInfo;
        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get { return _outcomeInfo; }
            set { _outcomeInfo = value; }
        }

        private KSControlsCollection _kscontrols;
        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get { return this._kscontrols; }
            set { this._kscontrols = value; }
        }

        private IKSControl _bindcontrol;
        [Browsable(false)]
        public IKSControl LabelControl
        {
            get { return this._bindcontrol; }
            set { this._bindcontrol = value; }
        }

        /// <summary>
        /// A line carries no data, so this always reports false and ignores writes.
        /// </summary>
        public bool IsBindable
        {
            get { return false; }
            set { }
        }

        private string _bindingpropertyname;
        [Browsable(false)]
        public string BindingPropertyName
        {
            get { return this._bindingpropertyname; }
            set { this._bindingpropertyname = value; }
        }

        private bool _allowempty;
        [Browsable(false)]
        public bool AllowEmpty
        {
            get { return this._allowempty; }
            set { this._allowempty = value; }
        }

        /// <summary>
        /// Always false, since the line holds no value.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get { return false; }
        }

        private bool _readonly;
        [Browsable(false)]
        public bool ReadOnly
        {
            get { return this._readonly; }
            set { this._readonly = value; }
        }

        /// <summary>
        /// Null until Schema is assigned, then read through from the schema on each access.
        /// </summary>
        [Browsable(false)]
        public string ObjectCode
        {
            get { return Schema == null ? null : Schema.ObjectCode; }
        }


        private bool _isclassystyle;
        public bool IsClassicStyle
        {
            get { return this._isclassystyle; }
            set { this._isclassystyle = value; }
        }

		private bool altValue;
		public bool AltVisible {
			get { return this.altValue; }
			set { this.altValue = value; }
		}

		private bool _dictionaryEnabled;
		public bool DictionaryEnabled
		{
			get { return this._dictionaryEnabled; }
			set { this._dictionaryEnabled = value; }
		}

		#endregion

		#region Public methods

		#region ProfileControl implementation

        public void LoadProfile()
        {
        }

        public void SaveProfile()
        {
        }

        public void ClearProfile()
        {
        }

        #endregion

        public void Initialize()
        {
        }

		/// <summary>
		/// Does nothing: unlike the label controls, the line reads no attributes from its schema.
		/// </summary>
		public void AdditionalTune()
		{
		}

		public void BindData()
		{
		}

		#endregion

		/// <summary>
		/// Explicit implementation that forwards to the control's own Name.
		/// </summary>
		string IKSControl.Name
		{
			get { return Name; }
			set { Name = value; }
		}
	}
}
