using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The archive voucher's (048) card from the document viewer: one card of the viewed
/// document's files, named after the document and its variant, with the dates as an attribute.
/// </summary>
public class VoucherViewerCardTests
{
    [Fact]
    public async Task Viewer_files_make_one_card_of_the_document_and_variant()
    {
        await using var host = await TestHost.StartAsync(null);

        var cards = JObject.Parse(await host.PostAsync("Voucher/PrepareFilesAndCardsFromViewer", """
            {"files":[{"FileName":"p1.pdf","FilePath":"v/p1.pdf","DocLink":"40","Corr":"302"},{"FileName":"p2.pdf","FilePath":"v/p2.pdf","DocLink":"40"}],
             "dateInfo":["01.03.2024","31.03.2024"],"documentName":"Выписка","variantName":"Март"}
            """));

        var card = cards["ecards"]!.Single();
        Assert.Equal(("VIEWER", "Выписка - Март", "v/p1.pdf,v/p2.pdf"), ((string)cards["cardType"], (string)card["name"], string.Join(",", card["files"]!.Values<string>())));
        Assert.Equal(("302", "01.03.2024;31.03.2024"), ((string)card["attributes"]!["CORR"], (string)card["attributes"]!["DATE"]));
        Assert.Equal(["40"], cards["docLinkList"]!.Values<string>());
    }
}
