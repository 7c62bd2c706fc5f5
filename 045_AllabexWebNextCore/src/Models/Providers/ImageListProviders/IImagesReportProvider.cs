/*
 * Reads certificate information for a file from the image list request and a file path, and
 * returns it as a list of CertInfo.
 */
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.Extensions;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders;
public interface IImagesReportProvider
{
    Task<List<CertInfo>> GetCertInfos(ImageListModelRequestDto fileModelRequestDto, string filePath, CancellationToken cancellationToken = default(CancellationToken));
}
