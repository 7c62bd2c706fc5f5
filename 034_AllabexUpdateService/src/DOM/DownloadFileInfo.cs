/*
 * Pairs an AppFileInfo, required at construction, with the file's content bytes and a flag telling
 * whether those bytes are zipped; Content and Zipped are set after creation.
 */
using System;

namespace Allabex.UpdateService.DOM
{
	public class DownloadFileInfo
	{
		private AppFileInfo _fileInfo;
		private bool _zipped;
		private byte[] _content;

		public DownloadFileInfo(AppFileInfo fileInfo)
		{
			if (fileInfo == null) 
				throw new ArgumentNullException("fileInfo");

			_fileInfo = fileInfo;
		}

		public AppFileInfo FileInfo
		{
			get { return _fileInfo; }
			set { _fileInfo = value; }
		}

		public bool Zipped
		{
			get { return _zipped; }
			set { _zipped = value; }
		}

		public byte[] Content
		{
			get { return _content; }
			set { _content = value; }
		}
	}
}
