using System.Data;
using System.Net;
using System.Text;
using Allabex.Core.DomainObjects;
using Allabex.FileArchive.DomainObjects.Adapters;

namespace Allabex.FileArchive.DomainModels;

/// <summary>
/// Relations between the e-cards of the file archive: a card (a file) may be related to parent
/// cards, such as the card of the document it belongs to.
/// </summary>
public class FileArchiveModel
{
    private readonly EcardRelationAdapter m_adapter;

    public FileArchiveModel(EcardRelationAdapter adapter)
    {
        m_adapter = adapter;
    }

    /// <summary>
    /// Relates each of the related cards to each of the parent cards (a card is not related to
    /// itself); the report tells how many relations were made, Links holds the related cards.
    /// </summary>
    public async Task<RelationResult> AddRelationAsync(List<int> parentLinks, List<int> relatedLinks, CancellationToken cancellationToken)
    {
        var added = 0;
        foreach (var parent in parentLinks)
            foreach (var related in relatedLinks.Where(related => related != parent))
                if (await m_adapter.AddRelationAsync(parent, related, cancellationToken).ConfigureAwait(false))
                    added++;
        return new RelationResult
        {
            HtmlResult = new HtmlResult($"<p>Создано связей: {added}</p>", added),
            Links = relatedLinks.ToList()
        };
    }

    /// <summary>
    /// Removes the relations of the related cards to the parent card.
    /// </summary>
    public async Task DeleteRelationAsync(int parentLink, List<int> relatedLinks, CancellationToken cancellationToken)
    {
        foreach (var related in relatedLinks)
            await m_adapter.DeleteRelationAsync(parentLink, related, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The parent cards of the cards: the report lists them (Result is their number), Links holds
    /// their links.
    /// </summary>
    public async Task<RelationResult> CheckParentRelationAsync(List<int> links, CancellationToken cancellationToken)
    {
        var result = new RelationResult();
        var list = new StringBuilder();
        foreach (var link in links)
        {
            var parents = await m_adapter.GetParentsAsync(link, cancellationToken).ConfigureAwait(false);
            foreach (DataRow row in parents.Rows)
            {
                var parent = Convert.ToInt32(row["link"]);
                if (result.Links.Contains(parent))
                    continue;
                result.Links.Add(parent);
                list.Append("<li>").Append(WebUtility.HtmlEncode(row["name"] as string)).Append("</li>");
            }
        }
        result.HtmlResult = result.Links.Count == 0
            ? new HtmlResult("<p>Родительских карточек нет</p>", result.Links)
            : new HtmlResult($"<p>Родительские карточки:</p><ul>{list}</ul>", result.Links) { Result = result.Links.Count };
        return result;
    }
}
