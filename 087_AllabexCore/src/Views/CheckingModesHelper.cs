using System;

namespace Allabex.Core.Views
{
    public static class CheckingModesHelper
    {
        /// <summary>
        /// The checking mode of the name (as macros pass it); an unknown name throws.
        /// </summary>
        public static CheckingMode ConvertToCheckingMode(string mode)
        {
            return (CheckingMode)Enum.Parse(typeof(CheckingMode), mode);
        }
    }
}
