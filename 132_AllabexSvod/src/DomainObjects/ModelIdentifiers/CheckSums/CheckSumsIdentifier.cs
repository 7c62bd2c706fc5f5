using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The list of control-sum rules of a kind (<see cref="EntityID"/>: the rules inside a document,
    /// CHECK_SUMS_DOCUMENT_INSIDE, or between documents, CHECK_SUMS_BETWEEN_DOCUMENT), limited to the
    /// form <see cref="FormLink"/> (the rules between documents of <see cref="FormLinkMDKS"/>);
    /// <see cref="Name"/> is the caption of the list.
    /// </summary>
    public class CheckSumsIdentifier : IOutcomeIdentifier
    {
        public CheckSumsIdentifier()
        {
        }

        public CheckSumsIdentifier(string entityID, string name, int? formLink, int? formLinkMDKS = null)
        {
            EntityID = entityID;
            Name = name;
            FormLink = formLink;
            FormLinkMDKS = formLinkMDKS;
        }

        public string EntityID { get; set; }

        public string Name { get; set; }

        public int? FormLink { get; set; }

        public int? FormLinkMDKS { get; set; }

        /// <summary>The same list: the rules of the same forms (whatever its caption; the open list an edit of its rules reloads).</summary>
        public override bool Equals(object obj)
        {
            return obj is CheckSumsIdentifier other && other.FormLink == FormLink && other.FormLinkMDKS == FormLinkMDKS;
        }

        public override int GetHashCode()
        {
            return (FormLink, FormLinkMDKS).GetHashCode();
        }
    }
}
