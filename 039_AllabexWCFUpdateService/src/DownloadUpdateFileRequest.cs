/*
 * WCF message contract carrying an application name, version, file name and zip flag as body
 * members of a file download request.
 */
using System.ServiceModel;

namespace Allabex.WCF.UpdateService
{
	[MessageContract]
	public class DownloadUpdateFileRequest
	{
		[MessageBodyMember]
		public string AppName { get; set; }

		[MessageBodyMember]
		public System.Version Version { get; set; }

		[MessageBodyMember]
		public string FileName { get; set; }

		[MessageBodyMember]
		public bool Zip { get; set; }

		public override string ToString()
		{
			return string.Format("{0}", FileName);
		}
	}
}
