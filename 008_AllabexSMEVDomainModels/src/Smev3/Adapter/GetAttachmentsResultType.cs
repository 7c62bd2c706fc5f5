/*
 * Lists the kinds of result an attachment fetch can produce.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter
{
	public enum GetAttachmentsResultType
	{
		None,
		Path,
		ArchiveFile,
	}
}
