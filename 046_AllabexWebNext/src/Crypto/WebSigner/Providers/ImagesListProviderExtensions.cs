using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.WCF.UploadService.Common;

namespace Allabex.WebNext.Crypto.WebSigner.Providers
{
	public static class ImagesListProviderExtensions
	{
		/// <summary>
		/// Хэш (Base64) файла хранилища вложений по алгоритму сертификата подписанта (OID) и
		/// сведения о файле. Пустой путь или файл, которого нет в хранилище, - FileNotFoundException.
		/// </summary>
		public static async Task<Tuple<string, TransferFileInfo>> GetFileHashAsync(this IImagesListProvider imagesListProvider, string relFilePath, string hashAlgOid,
			CancellationToken cancellationToken = default)
		{
			if (string.IsNullOrEmpty(relFilePath))
				throw new FileNotFoundException("Empty Filename");

			var (stream, fileInfo) = await imagesListProvider.DownloadFileAsync(relFilePath, false, false, cancellationToken).ConfigureAwait(false);
			if (stream == null || fileInfo == null)
				throw new FileNotFoundException("Не найден файл", relFilePath);

			await using (stream)
			{
				using var content = new MemoryStream();
				await stream.CopyToAsync(content, cancellationToken).ConfigureAwait(false);
				return Tuple.Create(Convert.ToBase64String(SignDataProviderCore.ComputeHash(hashAlgOid, content.ToArray())), fileInfo);
			}
		}
	}
}
