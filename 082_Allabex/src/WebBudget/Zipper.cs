using ICSharpCode.SharpZipLib.Zip;
namespace WebBudget
{
	/// <summary>
	/// Thin wrapper over SharpZipLib FastZip; any IO or filter error from CreateZip propagates to
	/// the caller.
	/// </summary>
	public sealed	class Zipper
	{
		

		
		// zipFileName - it's path to result archive
		// sourceDirectory - it's path to where files that we packing(including sub-folders)
		// recurse - tell it whether pack sub-folders too
		// fileFilter - filter what files we want to pack (for example: "*.jpg;*.aspx")
		
		public static void compress(string zipFileName,string sourceDirectory, bool recurse, string fileFilter)
		{
			// A new FastZip is created per call, so no state is shared between archives.
			ICSharpCode.SharpZipLib.Zip.FastZip fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();
			fastZip.CreateZip(zipFileName, sourceDirectory, recurse, fileFilter);
		}
	}
}
