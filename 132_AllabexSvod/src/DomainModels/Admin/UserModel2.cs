using System.Data;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.MetaData;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the user screen of the older generation (the screen that runs its loads as
    /// background commands): the same user, rights and files as <see cref="UserModel"/>, which it
    /// loads and saves them through, each call waiting for the load. The user is loaded on first use.
    /// </summary>
    public class UserModel2 : ISimpleModel
    {
        private UserModel m_model;

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The user the model is opened for.</summary>
        public UserIdentifier OutcomeIdentifier { get; set; }

        /// <summary>The settings of the user screen: the entity the user's records (files) are saved as.</summary>
        public class UserSettings
        {
            public Allabex.Svod.Utils.Structures.Dictionary.SvodEntity SaveSchema { get; set; } = new Allabex.Svod.Utils.Structures.Dictionary.SvodEntity();
        }

        public UserSettings Settings { get; } = new UserSettings();

        private UserModel Model
        {
            get
            {
                if (m_model == null)
                {
                    var model = new ModelProvider<UserModel>(() => new UserModel(new BaseModelDeps(), new LoadDataProxy()))
                        .ResolveModel(DataSource, OutcomeIdentifier);
                    model.ReloadAsync(OutcomeIdentifier).GetAwaiter().GetResult();
                    m_model = model;
                }
                return m_model;
            }
        }

        public RelationalOutcome Outcome => Model.Outcome;

        public DataTable TabUser => Model.TabUser;

        public DataTable TabUserGroups => Model.TabUserGroups;

        public DataTable TabRoleStructure => Model.TabRoleStructure;

        public DataTable EdsLevels => Model.EdsLevels;

        public DataRow LoginDescription => Model.LoginDescription;

        public string Login => Model.Login;

        public int? LogLink => Model.LogLink;

        public bool IsDeletedUser => Model.IsDeletedUser;

        public UserTypes UserType => Model.UserType;

        public ModifyAction CurrentModifyAction
        {
            get { return Model.CurrentModifyAction; }
            set { Model.CurrentModifyAction = value; }
        }

        public DataTable FormAccess => Model.FormAccess;

        public DataSet TablesAndColumnsAccess => Model.TablesAndColumnsAccess;

        public DataTable Rights => Model.Rights;

        public DataTable BudgetTreeAccess => Model.BudgetTreeAccess;

        public DataTable BudgetTreeActualAccess => Model.BudgetTreeActualAccess;

        public DataTable BudgetTreeAccessPeriod => Model.BudgetTreeAccessPeriod;

        public DataTable StatusesAccess => Model.StatusesAccess;

        public DataTable DictAccess => Model.DictAccess;

        public DataTable BPMSDivisionsAccess => Model.BPMSDivisionsAccess;

        public VisualSchema BPMSDivisionsRightsVisualSchema => Model.BPMSDivisionsRightsVisualSchema;

        public DataTable Files => Model.Files;

        public void AddGroup(IDictionary<string, object> group) => Model.AddGroup(group);

        public void LoadFormAccess(IBackgroundHandler bgHandler, int? budgetLink = null, int? organizationLink = null)
            => Model.LoadFormAccessAsync(budgetLink, organizationLink).GetAwaiter().GetResult();

        public void CheckLocalAdmin(IBackgroundHandler bgHandler) => Model.CheckLocalAdminAsync().GetAwaiter().GetResult();

        public void LoadOrganizationRights(IBackgroundHandler bgHandler) => Model.LoadOrganizationRightsAsync().GetAwaiter().GetResult();

        public void LoadOrganizationActualRights(IBackgroundHandler bgHandler) => Model.LoadOrganizationActualRightsAsync().GetAwaiter().GetResult();

        /// <summary>The periods of the rights (<paramref name="mode"/>: 0, the user's own).</summary>
        public void LoadOrganizationRightsPeriod(IBackgroundHandler bgHandler, int mode) => Model.LoadOrganizationRightsPeriodAsync().GetAwaiter().GetResult();

        public void LoadStatusesAccess(IBackgroundHandler bgHandler) => Model.LoadStatusesAccessAsync().GetAwaiter().GetResult();

        public void LoadDictionariesAccess(IBackgroundHandler bgHandler) => Model.LoadDictionariesAccessAsync().GetAwaiter().GetResult();

        public void LoadBPMSDivisions(IBackgroundHandler bgHandler) => Model.LoadBPMSDivisionsAsync().GetAwaiter().GetResult();

        public void ManageAdminRole(IBackgroundHandler bgHandler) => Model.ManageAdminRoleAsync().GetAwaiter().GetResult();

        public void LoadUserFiles(IBackgroundHandler bgHandler) => Model.LoadUserFilesAsync().GetAwaiter().GetResult();

        public SvodSaveResult AttachFilesAndSaveUser(IBackgroundHandler bgHandler, Dictionary<int, string> filePathes)
            => Model.AttachFilesAndSaveUserAsync(filePathes).GetAwaiter().GetResult();

        public SvodLoadFileArguments GetFileLoadArguments(int userLink, DataRow fileRow, Stream outputStream, string pathToSave)
            => Model.GetFileLoadArguments(userLink, fileRow, outputStream, pathToSave);

        public ISaveResult Save(object saveParameters) => Model.SaveAsync(saveParameters).GetAwaiter().GetResult();

        /// <summary>
        /// Writes the templates <paramref name="links"/> of users into files in <paramref name="picturesPath"/>.
        /// The format of the files is shown in no file, so it refuses.
        /// </summary>
        public static void SaveUserTemplates(IBackgroundHandler bgHandler, DataSource dataSource, List<int> links, string picturesPath)
        {
            throw new NotSupportedException("Формат файлов шаблонов пользователей неизвестен");
        }

        /// <summary>
        /// Writes the users <paramref name="links"/> made by the template <paramref name="templateCode"/>
        /// into files in <paramref name="picturesPath"/>. The format of the files is shown in no file,
        /// so it refuses.
        /// </summary>
        public static void SaveUsersByTemplate(IBackgroundHandler bgHandler, DataSource dataSource, List<int> links, string templateCode, string picturesPath)
        {
            throw new NotSupportedException("Формат файлов пользователей неизвестен");
        }
    }
}
