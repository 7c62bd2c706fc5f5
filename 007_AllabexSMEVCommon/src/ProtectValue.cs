/*
 * Keeps a password only in protected form. Callers write plain text, which CryptoManager protects
 * before a subclass stores it; they read back a fixed mask and ask separately for the unprotected
 * text. ProtectValue keeps the protected string in a field, while ProtectValueExt passes it to
 * supplied get and set callbacks.
 */
using System;
using Allabex.Security.Crypto;

namespace Allabex.SMEV.Common
    {
    /// <summary>
    /// Хранилище значений для пароля.
    /// </summary>
    internal abstract class ProtectValueBase
        {
        protected abstract string GetProtectValue();
        protected abstract void SetProtectValue(string protectValue);

        public string GetValue()
            {
            // Returns the mask whatever is stored, even when nothing has been set.
            return @"*******";
            }

        public void SetValue(string value)
            {
            // Any failure in protecting or storing is rethrown as a plain Exception with the
            // original as the inner exception.
            try
                {
                string protectValue = CryptoManager.Protect(value);
                SetProtectValue(protectValue);
                }
            catch (Exception ex)
                {
                throw new Exception(@"Ошибка при установке значения.", ex);
                }
            }

        public string GetUnprotectValue()
            {
            // Unlike SetValue, failures here are swallowed, so null stands for any error in
            // reading or unprotecting.
            try
                {
                string protectValue = GetProtectValue();
                return CryptoManager.Unprotect(protectValue);
                }
            catch
                {
                return null;
                }
            }
        }

    /// <summary>
    /// Хранилище значений для пароля.
    /// </summary>
    internal class ProtectValue : ProtectValueBase
        {
        #region Overrides of ProtectValueBase

        protected override string GetProtectValue()
            {
            return m_protectValue;
            }

        protected override void SetProtectValue(string protectValue)
            {
            m_protectValue = protectValue;
            }

        #endregion

        #region Attributes

        private string m_protectValue;

        #endregion
        }

    /// <summary>
    /// Хранилище значений для пароля.
    /// </summary>
    internal class ProtectValueExt : ProtectValueBase
        {
        /// <summary>
        /// The callbacks are kept as given and invoked on every access, so the backing store is
        /// consulted afresh each time.
        /// </summary>
        public ProtectValueExt(Func<string> getProtectValue, Action<string> setProtectValue)
            {
            m_getProtectValue = getProtectValue;
            m_setProtectValue = setProtectValue;
            }

        #region Overrides of ProtectValueBase

        protected override string GetProtectValue()
            {
            return m_getProtectValue();
            }

        protected override void SetProtectValue(string protectValue)
            {
            m_setProtectValue(protectValue);
            }

        #endregion

        #region Attributes

        private readonly Func<string> m_getProtectValue;
        private readonly Action<string> m_setProtectValue;

        #endregion
        }
    }
