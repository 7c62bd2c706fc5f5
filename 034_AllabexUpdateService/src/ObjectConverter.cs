/*
 * Builds one AutoMapper configuration, and each overload converts by naming only the destination
 * type, so the overloads differ just in the map they select; a new conversion needs both a
 * CreateMap entry and an overload.
 */
using AutoMapper;
using Allabex.WCF.UpdateService.Common;
using DTO = Allabex.WCF.UpdateService.Common.DTO;

namespace Allabex.UpdateService
{
	/// <summary>
	/// Turns the service's DOM objects into the objects each interface sends: JSO for the HTTP API,
	/// DTO for the SOAP (ASMX) service, COM for the WCF service. A null object converts to null.
	/// </summary>
	public static class ObjectConverter
	{
		/// <summary>
		/// Created once, on first use of the class, and shared by every overload; members not set
		/// by ForMember are filled by matching property names.
		/// </summary>
		private static readonly IMapper mapper = new MapperConfiguration(cfg =>
		{
			cfg.CreateMap<DOM.AppInfo, JSO.AppInfo>();
			cfg.CreateMap<DOM.AppVersionInfo, JSO.AppVersionInfo>();
			cfg.CreateMap<DOM.AppFileInfo, JSO.AppFileInfo>();

			// Version's Build and Revision are -1 when it was made from fewer parts, and that -1
			// is copied into the DTO fields as is.
			cfg.CreateMap<System.Version, DTO.Version>()
				.ForMember(d => d._Major, o => o.MapFrom(s => s.Major))
				.ForMember(d => d._Minor, o => o.MapFrom(s => s.Minor))
				.ForMember(d => d._Build, o => o.MapFrom(s => s.Build))
				.ForMember(d => d._Revision, o => o.MapFrom(s => s.Revision));
			cfg.CreateMap<VersionHistory, DTO.VersionHistory>();
			// Exists and IsFile are constants here, so each converted file is reported as an
			// existing file.
			cfg.CreateMap<DOM.AppFileInfo, DTO.UpdateItemInfo>()
				.ForMember(d => d.Exists, o => o.MapFrom(s => true))
				.ForMember(d => d.IsFile, o => o.MapFrom(s => true));
			// Info is filled from FileInfo through the AppFileInfo map registered just above.
			cfg.CreateMap<DOM.DownloadFileInfo, DTO.DownloadUpdateFileInfo>()
				.ForMember(d => d.Info, o => o.MapFrom(s => s.FileInfo));

			cfg.CreateMap<VersionHistory, VersionHistory>();
			// Unlike the DTO map, this one also marks each file as external.
			cfg.CreateMap<DOM.AppFileInfo, UpdateItemInfo>()
				.ForMember(d => d.Exists, o => o.MapFrom(s => true))
				.ForMember(d => d.IsFile, o => o.MapFrom(s => true))
				.ForMember(d => d.IsExternal, o => o.MapFrom(s => true));
			cfg.CreateMap<DOM.DownloadFileInfo, DownloadUpdateFileInfo>()
				.ForMember(d => d.Info, o => o.MapFrom(s => s.FileInfo));
		}).CreateMapper();

		public static JSO.AppInfo ToJSO(DOM.AppInfo obj)
		{
			return mapper.Map<JSO.AppInfo>(obj);
		}

		public static JSO.AppVersionInfo ToJSO(DOM.AppVersionInfo obj)
		{
			return mapper.Map<JSO.AppVersionInfo>(obj);
		}

		public static JSO.AppFileInfo ToJSO(DOM.AppFileInfo obj)
		{
			return mapper.Map<JSO.AppFileInfo>(obj);
		}

		public static DTO.VersionHistory ToDTO(VersionHistory obj)
		{
			return mapper.Map<DTO.VersionHistory>(obj);
		}

		public static DTO.UpdateItemInfo ToDTO(DOM.AppFileInfo obj)
		{
			return mapper.Map<DTO.UpdateItemInfo>(obj);
		}

		public static DTO.DownloadUpdateFileInfo ToDTO(DOM.DownloadFileInfo obj)
		{
			return mapper.Map<DTO.DownloadUpdateFileInfo>(obj);
		}

		public static VersionHistory ToCOM(VersionHistory obj)
		{
			return mapper.Map<VersionHistory>(obj);
		}

		public static UpdateItemInfo ToCOM(DOM.AppFileInfo obj)
		{
			return mapper.Map<UpdateItemInfo>(obj);
		}

		public static DownloadUpdateFileInfo ToCOM(DOM.DownloadFileInfo obj)
		{
			return mapper.Map<DownloadUpdateFileInfo>(obj);
		}
	}
}
