using System;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Data passed by drag and drop, stored by format (a type or a format name).
	/// </summary>
	public interface IDataObject
	{
		object GetData(string format);
		object GetData(Type format);
		bool GetDataPresent(string format);
		bool GetDataPresent(Type format);
		string[] GetFormats();
		void SetData(object data);
		void SetData(string format, object data);
	}
}
