/*
 * Supplies the organization-specific storage for object access rights on top of ObjAccessAdapter.
 * One override writes a single access value through a stored procedure. The other loads the access
 * list as a data set, with the mode string sent to the database chosen from the identifier's
 * setting mode.
 */
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class AccessOrganizationAdapter : ObjAccessAdapter
    {
        public AccessOrganizationAdapter(IAdapterContext context, BaseObjSettingsAdapter settingsAdapter) : base(context, settingsAdapter)
        {

        }
        /// <summary>
        /// arr is read as a pair: arr[0] is sent as nObj and arr[1] as nValue, while link goes as
        /// nDep. An array shorter than two elements throws IndexOutOfRangeException before any call
        /// is made.
        /// </summary>
        protected override async Task SaveAccessAsync(DbConnection connection, int[] arr, int link, CancellationToken cancellationToken)
        {
            await base.ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "dbo.x_admin_set_access_object", cancellationToken,
                Param("nObj", arr[0]),
                Param("nDep", link),
                Param("nValue", arr[1])
                ).ConfigureAwait(continueOnCapturedContext: false);
        }
        protected override async Task<DataSet> LoadDataSetAsync(ObjAccessIdentifier identifier, CancellationToken cancellationToken)
        {
            bool debug = false;
            string mode;
            // Only Access and Settings have their own strings; any other mode value falls through
            // to the combined "access&navigator" mode.
            switch (identifier.Mode)
            {
                case SettingMode.Access:
                    mode = "access";
                    break;
                case SettingMode.Settings:
                    mode = "nastr";
                    break;
                default:
                    mode = "access&navigator";
                    break;
            }

            // A null or empty Link sends nNode as DBNull. Otherwise Link must parse as an integer,
            // or int.Parse throws FormatException before the procedure runs.
            return await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.x_admin_object_list_order_cover", 2, cancellationToken,
                Param("cMode", mode),
                Param("LINK_DEP", identifier.User),
                Param("CodeObject", identifier.ObjCode),
                Param("nNode", string.IsNullOrEmpty(identifier.Link) ? DBNull.Value : (object)int.Parse(identifier.Link)),
                Param("Debug", debug ? 1 : 0)
                ).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
