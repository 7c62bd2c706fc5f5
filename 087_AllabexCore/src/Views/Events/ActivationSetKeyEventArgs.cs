using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user has entered the activation key (and its signature) of a complex.
    /// </summary>
    public class ActivationSetKeyEventArgs : EventArgs
    {
        public ActivationSetKeyEventArgs(string signature, string key)
        {
            Signature = signature;
            Key = key;
        }

        /// <summary>
        /// The key is the number (ID) of the complex to activate.
        /// </summary>
        public ActivationSetKeyEventArgs(string signature, int key)
            : this(signature, key.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
        }

        public string Signature { get; private set; }

        public string Key { get; private set; }
    }
}
