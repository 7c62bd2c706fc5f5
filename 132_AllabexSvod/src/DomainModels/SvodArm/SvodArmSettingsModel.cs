using System;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SvodArm;

namespace Allabex.Svod.DomainModels.SvodArm
{
    /// <summary>
    /// A setting of the head's workplace ("Руководитель" mode): the users and groups it is for and the
    /// selections it shows. Where the settings are kept is shown in no file, so saving refuses.
    /// </summary>
    public class SvodArmSettingsModel : BaseModel, ISimpleModel
    {
        public SvodArmSettingsModel(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
            Users = new DataTable("USERS");
            foreach (var column in new[] { "LINK_ARM", "LINK_USER", "TYPE_NAME", "LOGIN", "NOTE", "FIO" })
                Users.Columns.Add(column, column.StartsWith("LINK_") ? typeof(int) : typeof(string));
            Selections = new DataTable("SELECTIONS");
            foreach (var column in new[] { "LINK_ARM", "LINK_SELECT", "NAME", "NOTE" })
                Selections.Columns.Add(column, column.StartsWith("LINK_") ? typeof(int) : typeof(string));
        }

        public SvodArmSettingsIdentifier OutcomeIdentifier => (SvodArmSettingsIdentifier)Identifier;

        /// <summary>The users (and user groups) of the setting.</summary>
        public DataTable Users { get; }

        /// <summary>The selections of the setting.</summary>
        public DataTable Selections { get; }

        public ISaveResult Save(object saveParameters)
        {
            throw new NotSupportedException("Where the settings of the head's workplace are kept is shown in no file.");
        }
    }
}
