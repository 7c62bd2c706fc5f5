using System;

namespace Allabex.Meta.DomainObjects
{
    /// <summary>
    /// A reference to a document from a list or grid: its link (the value of the close-code column), its
    /// unique link (the unique close code; the link when there is none) and its analytic code.
    /// </summary>
    [Serializable]
    public class DocumentLink
    {
        public DocumentLink()
        {
        }

        public DocumentLink(string link)
            : this(link, link, null)
        {
        }

        public DocumentLink(string link, string linkUnique, string analytic)
        {
            Link = link;
            LinkUnique = linkUnique;
            Analytic = analytic;
        }

        public string Link { get; set; }

        public string LinkUnique { get; set; }

        /// <summary>Analytic code of the row (its CANALITIC column).</summary>
        public string Analytic { get; set; }

        /// <summary>
        /// The reference of a row: null when the row has no link; the unique link falls back to the link.
        /// </summary>
        public static DocumentLink GetDocumentLink(string link, string linkUnique, string analytic)
        {
            if (string.IsNullOrEmpty(link))
                return null;
            return new DocumentLink(link, string.IsNullOrEmpty(linkUnique) ? link : linkUnique, analytic);
        }

        public override string ToString()
        {
            return Link;
        }
    }
}
