using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// The model of the screen that shows the rights on the forms a group gives (chosen from the
    /// user screen): a user model on the same data source whose form rights are loaded for the
    /// group. It saves nothing of its own.
    /// </summary>
    public class FormSFAccessModel : BaseModel, IAsyncModel
    {
        private readonly ModelProvider<UserModel> m_userModelProvider;

        public FormSFAccessModel(BaseModelDeps baseModelDeps, ModelProvider<UserModel> userModelProvider) : base(baseModelDeps)
        {
            m_userModelProvider = userModelProvider;
        }

        public IOutcomeIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The model the rights of the group are loaded into.</summary>
        public UserModel UserModel { get; private set; }

        public Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (outcomeIdentifier != null)
                OutcomeIdentifier = outcomeIdentifier;
            UserModel ??= m_userModelProvider.ResolveModel(DataSource, OutcomeIdentifier, cancellationToken);
            return Task.CompletedTask;
        }

        public Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult<ISaveResult>(new SvodSaveResult());
        }
    }
}
