/*
 * Builds the EGRN statement request for schema v1_2_2 from a one-row table and checks the request
 * object it returns. The row holds the region, external number, sender type, test flag and action
 * code. Two cases vary the zip size and the test flag. At 1024 bytes with isTest 0 the attachments
 * travel as MTOM content and no action code is set. At 6000000 bytes with isTest 1 the request
 * uses a file-system link and carries the action code.
 */
using System.Data;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The EGRN statement of 008 (schema 1.2.2): the request with its attachment list, built from the
/// statement row; the zip size decides how the attachments travel, a test message carries its action code.
/// </summary>
public class EgrnStatementXmlTests
{
    [Theory]
    [InlineData(1024L, 0, EgrnStatement_v1_2_2.AttachmentTransferType.IsMTOMAttachmentContent, false)]
    [InlineData(6000000L, 1, EgrnStatement_v1_2_2.AttachmentTransferType.AttachmentFSLink, true)]
    public void GetStatementRequestXml_BuildsRequestFromStatementRow(long zipSize, int isTest,
        EgrnStatement_v1_2_2.AttachmentTransferType transfer, bool hasActionCode)
    {
        var table = new DataTable();
        foreach (var column in new[] { "region_code", "external_num", "sender_type", "is_test_message", "action_code" })
        {
            // Columns are typed object so the row can keep a Guid, ints and strings as given.
            table.Columns.Add(column, typeof(object));
        }

        var externalNumber = Guid.NewGuid();
        // The assertions below expect sender type 4 to come out as senderTypes.EPGU and the
        // external number as the Guid's string form.
        table.Rows.Add("01", externalNumber, 4, isTest, "659111111111");
        var data = new DataSet();
        data.Tables.Add(table);

        var request = (EgrnStatement_v1_2_2.requestType)new EgrnStatementXml_v1_2_2()
            .GetStatementRequestXml(new List<string> { "/tmp/plan.pdf" }, data, zipSize);

        Assert.Equal(externalNumber.ToString(), request.ExternalNumber);
        Assert.Equal(EgrnStatement_v1_2_2.senderTypes.EPGU, request.SenderType);
        Assert.NotNull(request.Region);
        Assert.Equal(transfer, request.Attachment.AttachmentTransferType);
        Assert.Equal(hasActionCode, request.ActionCode.HasValue);
        // The file list holds the two signature names first, then the given file by name only, its
        // directory dropped; statement.xml goes in the separate Statement list.
        Assert.Equal(new[] { "request.xml.sig", "statement.xml.sig", "plan.pdf" }, request.Attachment.File.Select(f => f.FileName));
        Assert.Equal("statement.xml", Assert.Single(request.Attachment.Statement).FileName);
    }
}
