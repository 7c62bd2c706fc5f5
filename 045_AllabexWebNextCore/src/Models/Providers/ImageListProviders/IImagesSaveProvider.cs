using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Images.FileLoader.Settings;
using Allabex.WebNext.Core.Dto;
using Allabex.Core.WebNext.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders;
/// <summary>
/// Checks and saves image list files.
/// </summary>
public interface IImagesSaveProvider
{
    /// <summary>
    /// Check runs before Save for the same objCode and docLink.
    /// </summary>
    Task<object> Check(string objCode, long docLink, FilesDescription filesDesc, SerializableStringDictionary objectParameters, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// size is nullable, so a file of unknown size can still be saved; orders sets the position in
    /// the list.
    /// </summary>
    Task<HtmlResult> Save(string objCode, long docLink, string link, string path, string fileName, string note, long orders, long? size, SerializableStringDictionary objectParameters = null, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод используется как для определения основного изображения, так и в случае, если пришел запрос с PrimaryImageOrder = -1 -
    /// то мы должны найти само основное изображение и вернуть его порядковый номер в списке
    /// <param name="identifier"></param>
    /// <param name="cancellationToken"></param>
    /// </summary>
    Task SetGetPrimaryImageOrder(ImagesListIdentifier identifier, CancellationToken cancellationToken);
}
