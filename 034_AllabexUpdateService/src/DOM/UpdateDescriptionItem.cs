/*
 * Plain data holder for one file in an update description: relative name, size, checksum and write
 * time, with no validation.
 */
using System;

namespace Allabex.UpdateService.DOM
{
	public class UpdateDescriptionItem
	{
		private string _relativeName;
		private long _size;
		private string _checksum;
		private DateTime _lastWriteTime;

		public UpdateDescriptionItem()
		{
		}

		public string RelativeName
		{
			get { return _relativeName; }
			set { _relativeName = value; }
		}

		public long Size
		{
			get { return _size; }
			set { _size = value; }
		}

		public string Checksum
		{
			get { return _checksum; }
			set { _checksum = value; }
		}

		public DateTime LastWriteTime
		{
			get { return _lastWriteTime; }
			set { _lastWriteTime = value; }
		}

		/// <summary>
		/// Returning the relative name makes lists and debugger views show the file path.
		/// </summary>
		public override string ToString()
		{
			return RelativeName;
		}
	}
}
