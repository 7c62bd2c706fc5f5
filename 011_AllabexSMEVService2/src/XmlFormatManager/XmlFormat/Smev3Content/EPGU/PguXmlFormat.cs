/*
 * Gives EPGU formats two database calls on an order: cancelling it through dbo.pgu_order_cancel
 * and attaching a text message through dbo.pgu_order_message. Each call has a string overload that
 * parses the order id to long and delegates to the long overload. The long overload runs the
 * procedure and reads its integer output parameter Result.
 */
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.EPGU;

public abstract class PguXmlFormat(
    XmlDocumentProcessing documentProcessing,
    IParentXmlFormat parentFormat,
    XmlElement element,
    Smev3XmlFormatDeps deps) : Smev3XmlFormat(documentProcessing, parentFormat, element, deps)
{
    protected async Task<bool> ExecCancelRequestProcAsync(int linkInReq, string orderId, string reason, CancellationToken ct)
    {
        // long.Parse throws on a null, non-numeric or out-of-range order id, so the procedure is
        // never called for such input.
        long oid = long.Parse(orderId);

        return await ExecCancelRequestProcAsync(linkInReq, oid, reason, ct).ConfigureAwait(false);
    }

    protected async Task<bool> ExecCancelRequestProcAsync(int linkInReq, long orderId, string reason, CancellationToken ct)
    {
        await using var client = await GetDbClientAsync(ct).ConfigureAwait(false);

        client.AddParameter("LinkInReq", linkInReq);
        client.AddParameter("OrderId", orderId);
        client.AddParameter("Reason", reason);
        int result = 0;
        // Result is an output parameter, and its value is read only after the procedure has
        // executed.
        var pResult = client.AddParameter("Result", ParameterDirection.Output, result);

        await client.ExecuteNonQuerySpAsync("dbo.pgu_order_cancel").ConfigureAwait(false);

        result = (int)pResult.Value;
        // Zero means success. Any other value is logged as an order not found and reported as
        // false; for example, Result = 1 for OrderId 42 yields false and an error entry.
        if (result == 0)
        {
            return true;
        }
        else
        {
            Logger.Error($"Не найдена заявка с OrderId = {orderId}");
            return false;
        }
    }

    protected async Task<bool> ExecTextRequestProcAsync(int linkInReq, string orderId, string text, CancellationToken ct)
    {
        long oid = long.Parse(orderId);

        return await ExecTextRequestProcAsync(linkInReq, oid, text, ct).ConfigureAwait(false);
    }

    protected async Task<bool> ExecTextRequestProcAsync(int linkInReq, long orderId, string text, CancellationToken ct)
    {
        await using var client = await GetDbClientAsync(ct).ConfigureAwait(false);

        client.AddParameter("LinkInReq", linkInReq);
        client.AddParameter("OrderId", orderId);
        client.AddParameter("Text", text);
        int result = 0;
        var pResult = client.AddParameter("Result", ParameterDirection.Output, result);

        await client.ExecuteNonQuerySpAsync("dbo.pgu_order_message").ConfigureAwait(false);

        result = (int)pResult.Value;
        if (result == 0)
        {
            return true;

        }
        else
        {
            Logger.Error($"Не найдена заявка с OrderId = {orderId}");
            return false;
        }
    }
}
