using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.Desktop
{
    /// <summary>
    /// The documents put on a desktop's tab: their names, as the object registry titles their objects.
    /// </summary>
    public class DesktopTabModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public DesktopTabModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The nodes, each named by the title of its document's object (dbo.sys_objects, by its document code,
        /// else its code) where it has no name of its own.
        /// </summary>
        public async Task<List<DesktopGroupNode>> GetDocNameAsync(List<DesktopGroupNode> nodes, CancellationToken cancellationToken = default)
        {
            nodes ??= new List<DesktopGroupNode>();
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);
            var codes = dbAccess.CreateParameter("codes", nodes.Select(n => n.DocCode ?? n.Code).Where(c => c != null).Distinct().ToArray());
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                $"select obj_code, title from dbo.sys_objects where obj_code = any({dbAccess.GetParameterPlaceholder(codes.ParameterName)})", cancellationToken, codes).ConfigureAwait(false);
            var titles = table.Rows.Cast<DataRow>().ToDictionary(r => Convert.ToString(r["obj_code"]), r => Convert.ToString(r["title"]));
            foreach (var node in nodes.Where(n => string.IsNullOrEmpty(n.Name)))
            {
                if (titles.TryGetValue(node.DocCode ?? node.Code ?? string.Empty, out var title))
                    node.Name = title;
            }
            return nodes;
        }
    }
}
