/*
 * Holds the settings for saving to an OOXML format. The save format is restricted to the four
 * package and four Flat OPC variants, and the options also carry an optional encryption password
 * and a compliance version with a flag recording whether one was ever chosen. The public
 * Compliance property maps between OoxmlCompliance and the internal CompatibilityMode values, and
 * both directions reject anything outside the three known versions. Validation, compression and
 * relationship cleanup start enabled through field initializers, and ApplyDefaults turns all three
 * off after the base defaults run.
 */
using System;

namespace Aspose.Words.Saving
{
    /// <summary>
    /// Options defining how the document will be saved in OOXML file format.
    /// </summary>
    public class OoxmlSaveOptions : SaveOptions
    {
        internal CompatibilityMode GetComplianceVersion()
        {
            return this.complianceVersion;
        }

        /// <summary>
        /// Also marks the version as explicitly chosen, which IsVersionSet reports; no member shown
        /// here ever clears that mark once it is set.
        /// </summary>
        internal void SetComplianceVersion(CompatibilityMode version)
        {
            this.complianceVersion = version;
            this.complianceSet = true;
        }

        /// <summary>
        /// Creates and initializes a new instance of <see cref="T:Aspose.Words.Saving.OoxmlSaveOptions" /> with default values.
        /// </summary>
        public OoxmlSaveOptions()
            : this(SaveFormat.Docx)
        {
        }

        /// <summary>
        /// Creates and initializes a new instance of <see cref="T:Aspose.Words.Saving.OoxmlSaveOptions" /> with the specified OOXML document format.
        /// </summary>
        /// <param name="saveFormat">
        /// Specifies one of <see cref="F:Aspose.Words.SaveFormat.FlatOpc" />, <see cref="F:Aspose.Words.SaveFormat.FlatOpcMacroEnabled" />,
        /// <see cref="F:Aspose.Words.SaveFormat.FlatOpcTemplate" />, <see cref="F:Aspose.Words.SaveFormat.FlatOpcTemplateMacroEnabled" />,
        /// <see cref="F:Aspose.Words.SaveFormat.Docx" />, <see cref="F:Aspose.Words.SaveFormat.Docm" />, <see cref="F:Aspose.Words.SaveFormat.Dotx" />, <see cref="F:Aspose.Words.SaveFormat.Dotm" />.
        /// </param>
        public OoxmlSaveOptions(SaveFormat saveFormat)
        {
            // Routes through the same check as the SaveFormat setter, so a format outside the
            // eight OOXML variants throws ArgumentException during construction.
            this.SetValidSaveFormat(saveFormat);
        }

        /// <summary>
        /// Builds Docx options with the version already marked as set, so IsVersionSet returns true
        /// for the result.
        /// </summary>
        internal static OoxmlSaveOptions CreateForVersion(CompatibilityMode version)
        {
            OoxmlSaveOptions options = new OoxmlSaveOptions(SaveFormat.Docx);
            options.SetComplianceVersion(version);
            return options;
        }

        internal override void ApplyDefaults()
        {
            // The base defaults run first, and then the three flags below are forced off,
            // replacing their initial value of true.
            base.ApplyDefaults();
            this.SetValidationEnabled(false);
            this.SetCompressionEnabled(false);
            this.SetRelationshipCleanupEnabled(false);
        }

        /// <summary>
        /// Specifies the OOXML document format. Default value is <see cref="F:Aspose.Words.SaveFormat.Docx" />.
        /// </summary>
        public override SaveFormat SaveFormat
        {
            get
            {
                return this.saveFormat;
            }
            set
            {
                this.SetValidSaveFormat(value);
            }
        }

        /// <summary>
        /// A rejected value throws before the assignment, so the previously stored format stays
        /// unchanged.
        /// </summary>
        private void SetValidSaveFormat(SaveFormat format)
        {
            switch (format)
            {
                case SaveFormat.Docx:
                case SaveFormat.Docm:
                case SaveFormat.Dotx:
                case SaveFormat.Dotm:
                case SaveFormat.FlatOpc:
                case SaveFormat.FlatOpcMacroEnabled:
                case SaveFormat.FlatOpcTemplate:
                case SaveFormat.FlatOpcTemplateMacroEnabled:
                    this.saveFormat = format;
                    break;
                default:
                    throw new ArgumentException("An invalid SaveFormat for this options type was chosen.");
            }
        }

        /// <summary>
        /// Gets or sets a document's encryption password.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Specifies the OOXML compliance setting.
        /// Default value is <see cref="F:Aspose.Words.Saving.OoxmlCompliance.Ecma376_2006" />
        /// </summary>
        public OoxmlCompliance Compliance
        {
            get
            {
                // Until a version is set, complianceVersion holds the default value of the
                // CompatibilityMode enum, so this getter returns a compliance value only if that
                // default matches one of the three cases; otherwise it throws.
                switch (this.GetComplianceVersion())
                {
                    case CompatibilityMode.Ecma376_2006:
                        return OoxmlCompliance.Ecma376_2006;
                    case CompatibilityMode.Iso29500_2008_Transitional:
                        return OoxmlCompliance.Iso29500_2008_Transitional;
                    case CompatibilityMode.Iso29500_2008_Strict:
                        return OoxmlCompliance.Iso29500_2008_Strict;
                    default:
                        throw new InvalidOperationException("Unknown OOXML version value.");
                }
            }
            set
            {
                // Each accepted value stores the matching CompatibilityMode and also sets
                // complianceSet; an undefined value, for example one cast from an integer, throws
                // InvalidOperationException.
                switch (value)
                {
                    case OoxmlCompliance.Ecma376_2006:
                        this.SetComplianceVersion(CompatibilityMode.Ecma376_2006);
                        return;
                    case OoxmlCompliance.Iso29500_2008_Transitional:
                        this.SetComplianceVersion(CompatibilityMode.Iso29500_2008_Transitional);
                        return;
                    case OoxmlCompliance.Iso29500_2008_Strict:
                        this.SetComplianceVersion(CompatibilityMode.Iso29500_2008_Strict);
                        return;
                    default:
                        throw new InvalidOperationException("Unknown OOXML version value.");
                }
            }
        }

        /// <summary>
        /// Plain accessor for flagEnabled, which starts false and is not touched by ApplyDefaults.
        /// </summary>
        internal bool IsFlagEnabled()
        {
            return this.flagEnabled;
        }

        internal void SetFlagEnabled(bool value)
        {
            this.flagEnabled = value;
        }

        internal bool IsValidationEnabled()
        {
            return this.validationEnabled;
        }

        internal void SetValidationEnabled(bool value)
        {
            this.validationEnabled = value;
        }

        internal bool IsCompressionEnabled()
        {
            return this.compressionEnabled;
        }

        internal void SetCompressionEnabled(bool value)
        {
            this.compressionEnabled = value;
        }

        internal bool IsRelationshipCleanupEnabled()
        {
            return this.relationshipCleanupEnabled;
        }

        internal void SetRelationshipCleanupEnabled(bool value)
        {
            this.relationshipCleanupEnabled = value;
        }

        /// <summary>
        /// True only after SetComplianceVersion has run, either through the Compliance setter or
        /// through CreateForVersion; reading Compliance does not set it.
        /// </summary>
        internal bool IsVersionSet()
        {
            return this.complianceSet;
        }

        private SaveFormat saveFormat;

        private string password;

        /// <summary>
        /// Holds a chosen value only when complianceSet is true; before that it keeps the enum's
        /// default value.
        /// </summary>
        private CompatibilityMode complianceVersion;

        private bool complianceSet;

        private bool flagEnabled;

        /// <summary>
        /// Starts true, as do the next two flags, but ApplyDefaults sets all three to false.
        /// </summary>
        private bool validationEnabled = true;

        private bool compressionEnabled = true;

        private bool relationshipCleanupEnabled = true;
    }
}
