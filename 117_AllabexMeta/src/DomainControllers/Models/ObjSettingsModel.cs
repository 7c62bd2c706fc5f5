using System;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Objects;
using Allabex.DbClient;

namespace Allabex.Meta.DomainControllers.Models
{
    /// <summary>
    /// The settings of objects on a data source (through <see cref="ObjSettingsAdapter"/>): the tree
    /// of the objects (<see cref="BaseViewableOutcomeInfo.Outcome"/>), the users they can be set for,
    /// and the settings of the open object with the common values and the users' own ones.
    /// </summary>
    public class ObjSettingsModel : BaseViewableOutcomeInfo, ISimpleModel
    {
        private readonly DbAccessProvider m_dbAccessProvider = new DbAccessProvider();
        private int m_adm;

        public ObjSettingsModel(DataSource dataSource, ObjSettingsIdentifier identifier)
        {
            DataSource = dataSource;
            OutcomeIdentifier = identifier;
            CurrentUserId = identifier.User;
            Users = new ObjSettingsUsers();
        }

        /// <summary>
        /// The branches of the tree are loaded when they are expanded; the adapter gives the tree whole.
        /// </summary>
        public static bool IsRequiresLoading
        {
            get { return false; }
        }

        public ObjSettingsIdentifier Identifier
        {
            get { return (ObjSettingsIdentifier)OutcomeIdentifier; }
        }

        public EntityIdentifier EntityID { get; set; }

        public ObjSettingsUsers Users { get; private set; }

        /// <summary>
        /// The user the settings are shown and saved for; -1: the values common to all users.
        /// </summary>
        public int CurrentUserId { get; set; }

        /// <summary>
        /// The settings of the open object (null before one is open).
        /// </summary>
        public PropertiesStructure Properties { get; private set; }

        private ObjSettingsAdapter CreateAdapter()
        {
            return new ObjSettingsAdapter(new AdapterContext(DataSource, m_dbAccessProvider));
        }

        /// <summary>
        /// Loads the tree of the objects and the users.
        /// </summary>
        public void Load()
        {
            ObjSettingsAdapter adapter = CreateAdapter();
            Outcome = adapter.LoadOutcomeAsync<NavigationTreeOutcome, ObjSettingsIdentifier>(new CommandArguments(DataSource), Identifier).GetAwaiter().GetResult();

            var users = adapter.GetUsersListAsync(new CommandArguments(DataSource), new UsersGroupsIdentifier { Mode = UsersGroupsMode.Full }).GetAwaiter().GetResult();
            Users.Items.Clear();
            Users.Items.Add(-1, "Все пользователи");
            foreach (var user in users.Items)
                Users.Items[user.Key] = string.IsNullOrEmpty(user.Value.Item2) ? user.Value.Item1 : user.Value.Item2;
            m_adm = users.Items.Any(user => user.Key == DataSource.ConnectionSettings.UserId && user.Value.Item3) ? 1 : 0;
        }

        /// <summary>
        /// Loads the settings of the object of the node: the common values, and a value of its own
        /// for each user who set one.
        /// </summary>
        public void LoadProperties(INavigationItem node)
        {
            string objCode = node.SelfLink ?? node.Code;
            ObjSettingsAdapter adapter = CreateAdapter();
            var common = adapter.GetPropertiesAsync(new CommandArguments(DataSource), objCode, -1).GetAwaiter().GetResult();
            var own = adapter.GetUserValuesAsync(new CommandArguments(DataSource), objCode).GetAwaiter().GetResult();

            var properties = new PropertiesStructure { ObjCode = objCode, ObjName = node.Name, Adm = m_adm };
            foreach (var item in common.Items)
            {
                ObjProperty property = item.Value;
                property.ObjCode = objCode;
                property.Category = node.Name;
                properties.Items[PropertiesStructure.GetKey(property)] = property;
                foreach (var value in own.Items.Where(value => value.Value.Code == property.Code))
                {
                    var userProperty = new ObjProperty
                    {
                        Code = property.Code,
                        Name = property.Name,
                        DataType = property.DataType,
                        ObjCode = objCode,
                        Category = property.Category,
                        UserId = value.Key,
                        Value = value.Value.Value
                    };
                    properties.Items[PropertiesStructure.GetKey(userProperty)] = userProperty;
                }
            }
            Properties = properties;
        }

        /// <summary>
        /// Saves the changed settings of the open object for the current user.
        /// </summary>
        public ISaveResult Save(object saveParameters)
        {
            var arguments = new CommandArguments(DataSource)
            {
                Arguments = new object[] { Properties.ObjCode, CurrentUserId, Properties.Items.Values.Where(property => property.Changed).ToList() }
            };
            return CreateAdapter().SavePropertiesAsync(arguments).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Saves the links chosen for a setting of a dictionary of the user; gives the links the
        /// setting has afterwards (in the message).
        /// </summary>
        public SaveResult SaveRefer(ObjProperty property, int userId, System.Collections.Generic.List<string> insLinks, System.Collections.Generic.List<string> delLinks)
        {
            var arguments = new CommandArguments(DataSource)
            {
                Arguments = new object[] { insLinks, delLinks, property.ObjCode, property.Code, property.CodeDict, userId }
            };
            return CreateAdapter().SaveReferAsync(arguments).GetAwaiter().GetResult();
        }
    }
}
