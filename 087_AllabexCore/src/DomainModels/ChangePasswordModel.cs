using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The change of the password of the user connected to the data source to <see cref="NewPassword"/>.
    /// </summary>
    public class ChangePasswordModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The password the user asked for.</summary>
        public string NewPassword { get; set; }

        /// <summary>The password asked for is the one the user is connected with.</summary>
        public bool EqualsPasswords()
        {
            var settings = DataSource == null ? null : DataSource.ConnectionSettings;
            return settings != null && string.Equals(settings.Password, NewPassword, StringComparison.Ordinal);
        }

        /// <summary>Gives the user's login on the server the password asked for.</summary>
        public void UpdateUserPassword()
        {
            throw new NotSupportedException("How the password of the user of a data source is changed on its server is shown in no part.");
        }

        /// <summary>Changes the password unless it is the one in use.</summary>
        public ISaveResult Save(object saveParameters)
        {
            if (!EqualsPasswords())
                UpdateUserPassword();
            return new SaveResult(false);
        }
    }
}
