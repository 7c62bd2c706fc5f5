/*
 * Serializable data object for one chunk of a file. It holds the file name, a begin and an end
 * byte offset, the chunk bytes, whether those bytes are compressed and whether this is the last
 * chunk. ObjectConverter maps it onto the WCF FilePartContent type by matching property names.
 */
#region

using System;

#endregion

namespace Allabex.UploadService.JSO
{
	[Serializable]
	public class FilePart
	{
		#region Fields

		private string _fileName;
		private long _beginByte;
		private long _endByte;
		private bool _zipped;
		private byte[] _content;
		private bool _isFinal;

		#endregion

		#region Constructors

		public FilePart()
		{
		}

		#endregion

		#region Public members

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public long BeginByte
		{
			get { return _beginByte; }
			set { _beginByte = value; }
		}

		public long EndByte
		{
			get { return _endByte; }
			set { _endByte = value; }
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

		public bool IsFinal
		{
			get { return _isFinal; }
			set { _isFinal = value; }
		}

		#endregion
	}
}
