/*
 * Renders signature stamps by passing every argument unchanged to CertRender.RenderEDSStamp and
 * returning its string result.
 */
extern alias WebNextCore;
using WebNextCore::Allabex.WebNext.Core.Services.StampGenerator;
using Allabex.StampGenerator.Skia;

namespace Allabex.WebNext.Reports.Services
{
    public class SkiaStampGenerator : IStampGenerator
    {
        public string RenderEDSStamp(string image, string extenstion, bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false, string jobTitle = null)
            => CertRender.RenderEDSStamp(image, extenstion, showDateInStamp, fio, cert, period, date, isMsg, jobTitle);
    }
}
