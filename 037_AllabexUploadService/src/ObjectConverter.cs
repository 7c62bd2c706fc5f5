/*
 * Converts between the WCF transfer types and the JSO types with AutoMapper's static API. The
 * static constructor registers every map once, before the first conversion runs. Conversions to
 * JSO turn null into null, while conversions to the WCF types reject null with
 * ArgumentNullException.
 */
#region

using System;
using AutoMapper;
using Allabex.UploadService.JSO;

#endregion

namespace Allabex.UploadService
{
	public static class ObjectConverter
	{
		#region Constructors

		static ObjectConverter()
		{
			Mapper.CreateMap<Allabex.WCF.UploadService.Common.TransferFileInfo, JSO.UploadFileInfo>();
			Mapper.CreateMap<Allabex.WCF.UploadService.Common.Thumbnail, JSO.Thumbnail>();
			// Attributes is skipped here because the JSO side holds it as a string; ToCOM parses
			// it separately.
			Mapper.CreateMap<JSO.UploadFileInfo, Allabex.WCF.UploadService.Common.TransferFileInfo>().ForMember("Attributes", opt => opt.Ignore());

			Mapper.CreateMap<JSO.FilePart, Allabex.WCF.UploadService.Common.FilePartContent>();
		}

		#endregion

		#region Exports

		public static JSO.UploadFileInfo ToJSO(this Allabex.WCF.UploadService.Common.TransferFileInfo obj)
		{
			if (obj == null)
				return null;
			return Mapper.Map<Allabex.WCF.UploadService.Common.TransferFileInfo, JSO.UploadFileInfo>(obj);
		}

		public static JSO.Thumbnail ToJSO(this Allabex.WCF.UploadService.Common.Thumbnail obj)
		{
			if (obj == null)
				return null;
			return Mapper.Map<Allabex.WCF.UploadService.Common.Thumbnail, JSO.Thumbnail>(obj);
		}

		public static Allabex.WCF.UploadService.Common.TransferFileInfo ToCOM(this JSO.UploadFileInfo jso)
		{
			if (jso == null)
				throw new ArgumentNullException("jso");
			var obj = Mapper.Map<JSO.UploadFileInfo, Allabex.WCF.UploadService.Common.TransferFileInfo>(jso);
			// Enum.Parse accepts a name list such as "ReadOnly, Hidden" and throws on an unknown
			// name. A blank string leaves Attributes as the mapped object has it.
			if (!String.IsNullOrWhiteSpace(jso.Attributes))
				obj.Attributes = (System.IO.FileAttributes)Enum.Parse(typeof(System.IO.FileAttributes), jso.Attributes);
			return obj;
		}

		public static Allabex.WCF.UploadService.Common.FilePartContent ToCOM(this JSO.FilePart jso)
		{
			if (jso == null)
				throw new ArgumentNullException("jso");
			return Mapper.Map<JSO.FilePart, Allabex.WCF.UploadService.Common.FilePartContent>(jso);
		}

		#endregion
	}
}
