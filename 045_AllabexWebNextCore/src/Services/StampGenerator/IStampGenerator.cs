/*
 * Renders a stamp string from an image, its extension, fio, cert, period and date strings. The
 * isMsg and jobTitle parameters are optional.
 */
namespace Allabex.WebNext.Core.Services.StampGenerator;
public interface IStampGenerator
{
    string RenderEDSStamp(string image, string extenstion, bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false, string jobTitle = null);
}
