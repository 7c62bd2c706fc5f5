using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Svod.DomainModels.Avanpost
{
    /// <summary>
    /// The provisioning of the roles and their rights to the Avanpost identity manager: it reads
    /// the settings of the connection, then sends the roles whose rights changed. Avanpost's
    /// protocol and the settings it takes are shown in no file, so both refuse.
    /// </summary>
    public class RoleProvisioningModel : BaseModel
    {
        private const string NotKnown = "Протокол обмена с Аванпост неизвестен: передача прав ролей не поддерживается";

        public RoleProvisioningModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        public Task ReadSettingsAsync(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }

        public Task SendUpdatedRolesPermissionsAsync(CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException(NotKnown);
        }
    }
}
