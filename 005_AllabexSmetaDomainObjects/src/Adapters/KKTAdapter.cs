/*
 * Lists used external devices with their driver location, keeping rows whose device department
 * matches a user-info department, optionally narrowed to one device link.
 */
using System.Data;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Utilities;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class KKTAdapter : BaseAdapter
{
	public KKTAdapter(IAdapterContext context)
		: base(context)
	{
	}

	public async Task<DataSetResult> GetExternalDeviceAsync(string link, CancellationToken cancellationToken = default)
	{
		string Action = "select fr.link, fr.serial_number, version, publisher, d.location " +
						" from dbo.FR_EXTERNAL_DEVICE fr" +
						" join dbo.USER_INFO UI on fr.dep_link = ui.dep_link" +
						" join dbo.FR_DRIVERS d on d.link_up = fr.link" +
						" where fr.is_used = 1";
		// A null or empty link leaves the list unfiltered. A link that does not parse as an
		// invariant integer, such as "12a", appends 1 = 0 and yields no rows; only the parsed
		// integer enters the SQL text.
		if (!Allabex.Utilities.Utils.IsNullOrEmpty(link))
		{
			Action += int.TryParse(link, NumberStyles.Integer, CultureInfo.InvariantCulture, out var linkValue)
				? " and fr.link = " + linkValue.ToString(CultureInfo.InvariantCulture)
				: " and 1 = 0";
		}
		var result = await ExecuteDataSetAsync(null, CommandType.Text, Action, 1, cancellationToken).ConfigureAwait(false);
		return new DataSetResult(result);
	}
}
