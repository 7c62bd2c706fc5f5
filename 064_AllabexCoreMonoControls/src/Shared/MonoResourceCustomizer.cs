using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace Allabex.Core.MonoControls.Shared  {
    /// <summary>
    /// Provides support customizing resource strings.
    /// </summary>
    /// <remarks>
    /// <para>Simply set any string to the desired custom text,
    /// and <see cref="MonoResourceCustomizer"/> will return the customized text
    /// instead of the original value.</para>
    /// <para>To restore the original value for a string, just assign
    /// <see langword="null"/> to it.</para>
    /// </remarks>
    [ComVisible( false )]
	public sealed class MonoResourceCustomizer
	{
        #region Member Variables

                /// <summary>
                /// Created lazily by CustomizedStrings, so a customizer that never stores a string
                /// allocates no table.
                /// </summary>
                private System.Collections.Hashtable customizedStrings;
                /// <summary>
                /// Bumped on every set, reset and clear, whether or not a value actually changed.
                /// Callers compare it with a saved value to decide whether to re-measure.
                /// </summary>
                private int versionNumber;

        #endregion Member Variables
        #region Properties

            /// <summary>
            /// Returns the <see cref="Hashtable"/> that contains all of the customized strings.
            /// The keys are the string ids, values are the actual customized strings.
            /// </summary>
            private System.Collections.Hashtable CustomizedStrings {
                get {
                    if ( this.customizedStrings == null )
                        this.customizedStrings = new System.Collections.Hashtable();

                    return this.customizedStrings;
                }
            }

            /// <summary>
            /// Returns a monotonically increasing value that control resize logic can be based upon to
            /// to determine if string resources have been changed.
            /// </summary>
            [EditorBrowsable( EditorBrowsableState.Never )
            ]
            public int CustomizedStringsVersion {
                get { return this.versionNumber; }
            }

        #endregion Properties

        #region Construction & Destruction

        /// <summary>
		/// Initializes a new instance of the <see cref="MonoResourceCustomizer"/> class.
        /// </summary>
        public MonoResourceCustomizer() {
        }

        #endregion Construction & Destruction

        #region Methods

        /// <summary>
        /// Gets the customized string for the specified string id.
        /// If the string has not been customized, it returns <see langword="null" />
        /// to indicate that no customization is in effect.
        /// </summary>
        /// <param name="name">The name of the string resource, example "MaximizeToolTip".</param>
        /// <returns>The customized string value.</returns>
        public string GetCustomizedString( string name ) {
            // Hashtable keys are compared exactly, so names are case-sensitive. A null name makes
            // Contains throw ArgumentNullException.
            if ( this.CustomizedStrings.Contains( name ) )
                return this.CustomizedStrings[name] as string;

            return null;
        }

        /// <summary>
        /// Resets all the current string customizations.
        /// This does not actually affect any resource property values, you still need to
        /// reassign the property values after doing the reset.
        /// </summary>
        public void ResetAllCustomizedStrings() {
            // With nothing customized yet, the version is left unchanged.
            if ( this.customizedStrings == null )
                return;

			this.customizedStrings.Clear();
			this.versionNumber++;
        }

        /// <summary>
        /// Resets the customized string so that the original value is used again.
        /// </summary>
        /// <param name="name">The name of the string resource, example "MaximizeToolTip".</param>
        public void ResetCustomizedString( string name ) {
            SetCustomizedString( name, null );
		}

        /// <summary>
        /// Sets the customized string for a string id.
        /// </summary>
        /// <param name="name">The name of the string resource, example "MaximizeToolTip".</param>
        /// <param name="customizedText">The customized text.</param>
        public void SetCustomizedString( string name, string customizedText ) {
            // The old entry is removed first so that Add does not throw on an existing name. A
            // null text then leaves the name uncustomized.
            if ( this.CustomizedStrings.Contains( name ) )
                this.CustomizedStrings.Remove( name );

            if ( customizedText != null )
                this.CustomizedStrings.Add( name, customizedText );

			// The version is incremented even when the text equals the previous value or nothing
			// was stored.
			this.versionNumber++;
        }

        #endregion Methods
    }
	
}
