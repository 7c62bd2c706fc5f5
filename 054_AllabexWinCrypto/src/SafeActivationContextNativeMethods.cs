/*
 * Declares kernel32 activation-context calls and the ACTCTX record they take: fill ACTCTX, pass it
 * to CreateActCtx for a handle, then ActivateActCtx returns a cookie that DeactivateActCtx needs.
 */
using System.Runtime.InteropServices;

namespace Allabex.WinCrypto
{
	public class SafeActivationContextNativeMethods
	{
		#region Поля

		/// <summary>
		/// Tells Windows that lpAssemblyDirectory holds a directory to use.
		/// </summary>
		public const int ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID = 0x004;

		#endregion
		/// <summary>
		/// Структура, содержащая данные о контексте активации.
		/// </summary>
		public struct ACTCTX
		{
			/// <summary>
			/// Must be set to the marshaled size of ACTCTX before calling CreateActCtx.
			/// </summary>
			public int	   cbSize;
			public uint	   dwFlags;
			public string  lpSource;
			public ushort  wProcessorArchitecture;
			public ushort  wLangId;
			public string  lpAssemblyDirectory;
			public string  lpResourceName;
			public string  lpApplicationName;
			public nint hModule;
		}

		#region Методы для работы с контекстом активации

		[DllImportAttribute("kernel32.dll", EntryPoint = "CreateActCtx")]
		public static extern	nint CreateActCtx(ref SafeActivationContextNativeMethods.ACTCTX pActCtx);

		[DllImport("kernel32.dll", EntryPoint = "ActivateActCtx")]
		public static extern bool ActivateActCtx(nint hActCtx, out nint lpCookie);

		/// <summary>
		/// Takes the cookie returned by the matching ActivateActCtx call.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "DeactivateActCtx")]
		public static extern bool DeactivateActCtx(uint dwFlags, nint lpCookie);
		#endregion
	}
}
