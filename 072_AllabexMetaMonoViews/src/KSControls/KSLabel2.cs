/*
 * Label control that exposes the shared IKSControl surface for a control described by a
 * ControlSchema2 and styles itself from that schema's attribute map. Most interface members are
 * plain stored values or fixed answers, so the real work is in AdditionalTune. It applies the
 * configured font and default colours, then reads the label's attributes to set the text, the
 * required-field styling and the font size. When a width or height attribute is present, it sets a
 * fixed size with extra height for wrapped text. The parameterless AdditionalTune feeds it the
 * schema's attributes, so Schema must be assigned before that call, and CorrectLabelAttributes can
 * later switch the required styling on or off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.Views;
using Allabex.Core.Views.Controls;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Views.SystemColors;

namespace Allabex.Meta.MonoViews.KSControls
{
    public class KSLabel2 : MonoLabel, IKSControl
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
        /// A label never takes part in binding, so this always reads false and writes have no
        /// effect.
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

        private bool _allowempty = false;
        [Browsable(false)]
        public bool AllowEmpty
        {
            get { return this._allowempty; }
            set { this._allowempty = value; }
        }

        /// <summary>
        /// A label holds no input value, so it never reports itself as empty.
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
       /// Null until Schema is assigned; after that it reads through to the schema's object code on
       /// every access.
       /// </summary>
       [Browsable(false)]
        public string ObjectCode
        {
            get { return Schema == null ? null : Schema.ObjectCode; }
        }

        private bool _isclassystyle = false;
        public bool IsClassicStyle
        {
            get { return this._isclassystyle; }
            set { this._isclassystyle = value; }
        }

		private bool altValue = false;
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
        /// labelAttributes styles the label itself; controlAttributes, when given, replaces it only
        /// as the source of the allowempty flag. With labelAttributes null, only the defaults and
        /// the transparent background are applied.
        /// </summary>
        public void AdditionalTune(SerializableDictionary<string, string> labelAttributes, SerializableDictionary<string, string> controlAttributes)
        {
            // Default settings
            Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            Padding = new MonoPadding(0);

            Appearance.ForeColor = SystemColors.ControlText; 

            AutoSize = true;

            if (labelAttributes != null)
            {
                // Keys come from the map itself, so the indexer lookup inside the lambda always
                // finds them; both the key match and the match on the value bold ignore case.
                var isRequired = labelAttributes.Keys.Any(attributeName => "font-weight".Equals(attributeName, StringComparison.OrdinalIgnoreCase) && "bold".Equals(labelAttributes[attributeName], StringComparison.OrdinalIgnoreCase));

                var attributes = controlAttributes ?? labelAttributes;
                // allowEmpty stays true unless an allowempty key holds a value that IsFalseString
                // accepts after trimming, so a missing key means the field may be empty.
                var allowEmpty = !attributes.Keys.Any(attributeName => "allowempty".Equals(attributeName, StringComparison.OrdinalIgnoreCase) && attributes[attributeName].ToString().Trim().IsFalseString());

                // The text is set before the sizing step below, so the measurement covers the
                // label's own caption.
                if (labelAttributes.ContainsKey("labeltext"))
                    Text = labelAttributes["labeltext"];

                // A field that may not be empty gets the required colour and is forced bold even
                // without a font-weight attribute.
                if (!allowEmpty)
                {
                    Appearance.ForeColor = KSColors.IsRequiredFieldLabelColor;
                    isRequired = true;
                }

                if (isRequired)
                    Appearance.FontData.Bold = MonoDefaultableBoolean.True;

                float fontSizeInPoints = 0;
                // The key scan ignores case, and the value is read with the key the scan found.
                // A key spelled "Font-Size" passes the scan and is read as spelled.
                var fontSizeKey = labelAttributes.Keys.FirstOrDefault(attributeName => "font-size".Equals(attributeName, StringComparison.OrdinalIgnoreCase));
                // If the value does not parse, the size of the configured font set at the top
                // stays in place.
                if (fontSizeKey != null)
                {
                    if (Single.TryParse(labelAttributes[fontSizeKey], out fontSizeInPoints))
                        Appearance.FontData.SizeInPoints = fontSizeInPoints;
                }

                // Only the presence of width or height keys is checked; their values are not read
                // in this method.
                var isWidthSet = labelAttributes.Keys.Any(attributeName => "width".Equals(attributeName, StringComparison.OrdinalIgnoreCase));
                var isHeightSet = labelAttributes.Keys.Any(attributeName => "height".Equals(attributeName, StringComparison.OrdinalIgnoreCase));

                if (isHeightSet || isWidthSet)
                {
                    // Either key means a fixed size, so auto-sizing is switched off before Width
                    // and Height are assigned.
                    AutoSize = false;

                    // Measured with Font, which was set to the configured font at the top of the
                    // method; 8 is then added to the measured width.
                    var textSize = FontUtils.GetTextSize(Text, Font);
                    textSize.Width += 8;

                    // Without a width attribute the label takes exactly the padded text width,
                    // which makes the wrap check below false.
                    if (!isWidthSet)
                        Width = textSize.Width;
                    if (!isHeightSet)
                    {
                        if (Width < textSize.Width)
                        {
                            // Режим переноса слов.

                            var rate = (double)(textSize.Width + 10) / Width;
                            // Example: a padded text width of 100 at Width 50 gives a rate of (100
                            // + 10) / 50 = 2.2, which rounds up to 3 lines, so two text heights
                            // are added to the current height.
                            Height += (int)(textSize.Height * (Math.Ceiling((decimal)rate) - 1));
                        }
                    }
                }
            }

            // Applied on every path, including when no attributes were given.
            Appearance.BackColor = Color.Transparent;
            BackColor = Color.Transparent;
        }

		/// <summary>
		/// A null Schema passes null, which leaves only the defaults.
		/// </summary>
		public void AdditionalTune()
		{
			AdditionalTune(Schema == null ? null : Schema.Attributes, null);
		}

		public void BindData()
		{
		}

		/// <summary>
		/// Unlike AdditionalTune, this also clears bold when allowEmpty is true, so it can undo a
		/// required look set earlier.
		/// </summary>
		public void CorrectLabelAttributes(bool allowEmpty)
		{
			Appearance.ForeColor = allowEmpty ? SystemColors.ControlText : KSColors.IsRequiredFieldLabelColor;
			Appearance.FontData.Bold = !allowEmpty ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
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
