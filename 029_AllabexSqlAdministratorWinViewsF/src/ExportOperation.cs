/*
 * Lists the three choices available to an export operation.
 */
namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public enum ExportOperation
	{
		Append,
		Replace,
		Cancel
	}
}
