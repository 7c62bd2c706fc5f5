using System;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
    /// <summary>
    /// AnyLetterDigit is zero, so an unset field permits any input. Fixed and Double have identical
    /// summaries here, so any difference between them is decided where the values are consumed.
    /// </summary>
    public enum CharType
    {
        /// <summary>
        /// Any value as per standard TextBox control. 
        /// </summary>
        AnyLetterDigit,

        /// <summary>
        /// Only letters (no numbers). 
        /// </summary>
        Letter,
        
        /// <summary>
        /// Only uppercase letters (no numbers). 
        /// </summary>
        UpperCaseLetter,
        
        /// <summary>
        /// Only lowercase letters (no numbers). 
        /// </summary>
        LowerCaseLetter,
        
        /// <summary>
        /// Only digits.
        /// </summary>
        Digit,
        
        /// <summary>
        /// Only digits with an optional mathematical sign and an optional decimal point.
        /// </summary>
        Fixed,
        
        /// <summary>
        /// Only digits with an optional mathematical sign and an optional decimal point.
        /// </summary>
        Double
    }
}
