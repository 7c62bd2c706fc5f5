/*
 * Clickable label that exposes the IKSControl surface and also acts as an IDictionaryControl:
 * clicking the link raises DictionaryCallEvent carrying the control's schema. AdditionalTune sizes
 * the link from its attribute map much as the plain label does, measuring the text with the
 * configured font. It sets no foreground colour or bold style and does not take its text from the
 * attributes, so Text must already hold the caption when sizing runs. Schema must be assigned
 * before the parameterless overload runs or a click happens if either is to use it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.Views.Controls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSLinkLabel : MonoLinkLabel, IDictionaryControl, IKSControl
    {
        #region Events

		/// <summary>
		/// Raised after each link click with a request built from Schema; with no handler attached,
		/// the click raises nothing.
		/// </summary>
		public event System.EventHandler<DictionaryArguments> DictionaryCallEvent;

		#endregion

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
        /// Never bindable; writes are ignored.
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
        /// Always false, because the link holds no input value.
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
        /// labelAttributes drives the look; controlAttributes, when given, replaces it only as the
        /// source of the allowempty flag. With labelAttributes null, the link keeps auto-size, zero
        /// padding, a transparent background and the configured font.
        /// </summary>
        public void AdditionalTune(SerializableDictionary<string, string> labelAttributes, SerializableDictionary<string, string> controlAttributes)
        {
            // Default settings
			Padding = new MonoPadding(0);

            AutoSize = true;

            if (labelAttributes != null)
            {
                var isRequired = labelAttributes.Keys.Any(attributeName => "font-weight".Equals(attributeName, StringComparison.OrdinalIgnoreCase) && "bold".Equals(labelAttributes[attributeName], StringComparison.OrdinalIgnoreCase));

                var attributes = controlAttributes ?? labelAttributes;
                // allowEmpty stays true unless an allowempty key holds a value that IsFalseString
                // accepts after trimming.
                var allowEmpty = !attributes.Keys.Any(attributeName => "allowempty".Equals(attributeName, StringComparison.OrdinalIgnoreCase) && attributes[attributeName].ToString().Trim().IsFalseString());

                if (!allowEmpty)
                {
                    isRequired = true;
                }

                float fontSizeInPoints = 0;
                if (labelAttributes.Keys.Any(attributeName => "font-size".Equals(attributeName, StringComparison.OrdinalIgnoreCase)))
                {
                    // The key scan ignores case, and the value is read with the key as found.
                    if (Single.TryParse(labelAttributes[labelAttributes.Keys.First(attributeName => "font-size".Equals(attributeName, StringComparison.OrdinalIgnoreCase))], out fontSizeInPoints))
                        Appearance.FontData.SizeInPoints = fontSizeInPoints;
                }

                // Only the presence of these keys matters; their values are not read here.
                var isWidthSet = labelAttributes.Keys.Any(attributeName => "width".Equals(attributeName, StringComparison.OrdinalIgnoreCase));
                var isHeightSet = labelAttributes.Keys.Any(attributeName => "height".Equals(attributeName, StringComparison.OrdinalIgnoreCase));

                if (isHeightSet || isWidthSet)
                {
                    // Either key means a fixed size, so auto-sizing is turned off before Width or
                    // Height is assigned.
                    AutoSize = false;

                    // Unlike the plain label, no extra width is added to the measurement, and the
                    // font comes straight from configuration rather than from the control's
                    // current Font.
                    var textSize = FontUtils.GetTextSize(Text, CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font);

                    // Without a width attribute the link takes exactly the text width, so the wrap
                    // branch below is skipped.
                    if (!isWidthSet)
                        Width = textSize.Width;
                    if (!isHeightSet)
                    {
                        // The line count is rounded up. Text 120 wide at Width 50 gives 3 lines,
                        // so 2 extra lines are added.
                        if (Width < textSize.Width)
                        {
                            // Режим переноса слов.

                            Height += textSize.Height * ((textSize.Width + Width - 1) / Width - 1);
                        }
                    }
                }
            }

			// Applied on every path, including when no attributes were given.
			Appearance.BackColor = Color.Transparent;
			// The configured font is set after sizing; the measurement above already used this font.
			Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
        }

		public void AdditionalTune()
		{
			// A null Schema passes null, which leaves only the defaults.
			AdditionalTune(Schema == null ? null : Schema.Attributes, null);
		}


		public void BindData()
		{
		}

		/// <summary>
		/// A click on the link asks the form for the label's dictionary, as a text field's key does for its label.
		/// </summary>
		protected override void OnLinkClicked(MonoLinkLabelLinkClickedEventArgs e)
		{
			// The base handler runs first, and the dictionary request is raised after it.
			base.OnLinkClicked(e);
			// The nested initializer fills the ControlStateInfo that the new DictionaryArguments
			// already holds rather than creating one; row 0, the Information state and a ClearFlag
			// of false are sent on every click.
			DictionaryCallEvent?.Invoke(this, new DictionaryArguments { ControlSchema = Schema, ControlStateInfo = { RowIndex = 0, State = ControlState.Information }, ClearFlag = false });
		}

		public DictionaryArguments GetControlInfo()
		{
			// Always null; the link hands out its arguments only through DictionaryCallEvent.
			return null;
		}

        /// <summary>
        /// Leaves the link's appearance unchanged, whatever allowEmpty is.
        /// </summary>
        public void CorrectLabelAttributes(bool allowEmpty)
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
