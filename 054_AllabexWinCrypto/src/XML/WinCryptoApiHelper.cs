/*
 * Keeps one shared CryptoAPI provider context per provider type and creates hash objects on it.
 * ProviderHandle reads the type and store location from WinCryptoConfig, acquires a context
 * through AcquireProvider on first use and caches it. CreateHash then opens a hash object on a
 * given context.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Allabex.WinCrypto.XML
{
	[SecurityCritical]
	internal static class WinCryptoApiHelper
	{
		private static readonly object SyncObj = new object();

		/// <summary>
		/// This is a copy-on-write map: entries are added only by replacing the whole dictionary.
		/// Readers outside the lock therefore see either the old instance or the new one, never one
		/// in the middle of a change.
		/// </summary>
		private static volatile Dictionary<int, WinCryptoApi.SafeProvHandle> _providerHandles =
			new Dictionary<int, WinCryptoApi.SafeProvHandle>();

		public static WinCryptoApi.SafeProvHandle ProviderHandle
		{
			get
			{
				int providerType = WinCryptoConfig.ProviderType;

				// This is a fast path without the lock. The second check inside the lock stops two
				// threads that both missed from acquiring two contexts for the same type. The
				// cache key is only the provider type, so once a type is cached, a later change of
				// WinCryptoConfig.StoreLocation has no effect on it.
				if (_providerHandles.ContainsKey(providerType))
					return _providerHandles[providerType];

				lock (SyncObj)
				{
					if (_providerHandles.ContainsKey(providerType))
						return _providerHandles[providerType];

					var providerParameters = new CspParameters(providerType);
					if (WinCryptoConfig.StoreLocation == StoreLocation.LocalMachine)
						providerParameters.Flags |= CspProviderFlags.UseMachineKeyStore;

					WinCryptoApi.SafeProvHandle providerHandle = AcquireProvider(providerParameters);
					// The barrier makes sure the handle is fully written before the new dictionary
					// is published to readers outside the lock.
					Thread.MemoryBarrier();
					var handles = new Dictionary<int, WinCryptoApi.SafeProvHandle>(_providerHandles);
					handles.Add(providerType, providerHandle);
					_providerHandles = handles;
				}
				return _providerHandles[providerType];
			}
		}

		public static WinCryptoApi.SafeProvHandle AcquireProvider(CspParameters providerParameters)
		{
			WinCryptoApi.SafeProvHandle providerHandle = WinCryptoApi.SafeProvHandle.InvalidHandle;

			// CRYPT_VERIFYCONTEXT is always set, so the context opens without needing a key
			// container. The machine key set flag is added only when the parameters ask for it.
			uint dwFlags = (uint)WinCryptoApi.CRYPT_VERIFYCONTEXT;
			if ((providerParameters.Flags & CspProviderFlags.UseMachineKeyStore) == CspProviderFlags.UseMachineKeyStore)
				dwFlags |= WinCryptoApi.CRYPT_MACHINE_KEYSET;
			if (!WinCryptoApi.CryptAcquireContext(ref providerHandle, providerParameters.KeyContainerName,
				providerParameters.ProviderName, (uint)providerParameters.ProviderType, dwFlags))
			{
				throw WinCryptoApi.GetCryptographicException("AcquireProvider");
			}

			return providerHandle;
		}

		public static WinCryptoApi.SafeCryptHashHandle CreateHash(WinCryptoApi.SafeProvHandle providerHandle)
		{
			WinCryptoApi.SafeCryptHashHandle hashHandle = WinCryptoApi.SafeCryptHashHandle.InvalidHandle;
			IntPtr hash = IntPtr.Zero;
			// The hash object always uses the fixed algorithm id CALG_GR3411, whatever the
			// provider type.
			if (!WinCryptoApi.CryptCreateHash(providerHandle.DangerousGetHandle(),
				WinCryptoApi.CALG_GR3411, IntPtr.Zero, 0, ref hash))
			{
				throw WinCryptoApi.GetCryptographicException("CreateHash");
			}

			return new WinCryptoApi.SafeCryptHashHandle(hash);
		}
	}
}
