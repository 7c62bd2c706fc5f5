using System.Collections.Generic;

namespace Allabex.FileArchive.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// The link of a document to its cards in the electronic archive: the archive's server and database and the links
    /// of the cards. The text form it is kept in (in the document's record) is shown in no part, so reading and
    /// writing that text refuse.
    /// </summary>
    public class LinkString
    {
        /// <summary>The link held in <paramref name="text"/>.</summary>
        public LinkString(string text)
        {
            throw new System.NotSupportedException("The text form of a link to the cards of the electronic archive is shown in no part.");
        }

        /// <summary>The link to the cards <paramref name="ecards"/> of the archive <paramref name="dataBase"/> on <paramref name="server"/>.</summary>
        public LinkString(string server, string dataBase, List<string> ecards)
        {
            Server = server;
            DataBase = dataBase;
            Ecards = ecards;
        }

        public string Server { get; }

        public string DataBase { get; }

        /// <summary>The links of the cards.</summary>
        public List<string> Ecards { get; }

        /// <summary>The link as the text the document's record keeps.</summary>
        public override string ToString()
        {
            throw new System.NotSupportedException("The text form of a link to the cards of the electronic archive is shown in no part.");
        }
    }
}
