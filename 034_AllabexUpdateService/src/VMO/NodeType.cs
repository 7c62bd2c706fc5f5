/*
 * String constants naming three kinds of node: root, application and version.
 */
namespace Allabex.UpdateService.VMO
{
	public class NodeType
	{
		public const string ROOT = "ROOT";

		public const string APP = "APP";

		public const string VERSION = "VERSION";
	}
}
