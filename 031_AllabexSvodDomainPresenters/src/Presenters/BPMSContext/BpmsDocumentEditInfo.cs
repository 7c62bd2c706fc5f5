/*
 * Describes one open saved-form document through the BpmsDocumentInfo contract. Every document
 * member reads the outcome identifier as a ReportIdentifier, so the checked set, active link,
 * entity ids and object code all refer to that single document. GetCheckedLinks and
 * GetCheckedValues are built on GetCheckedDocuments, which always yields exactly one link.
 */
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.BPMSContext
{
    [System.Serializable]
    public class BpmsDocumentEditInfo : BpmsDocumentInfo
    {
        /// <summary>
        /// The `as` cast yields null when the outcome identifier is not a ReportIdentifier, and
        /// every member below that dereferences it would then throw.
        /// </summary>
        private ReportIdentifier DocumentIdentifier
        {
            get
            {
                return OutcomeIdentifier as ReportIdentifier;
            }
        }

        public BpmsDocumentEditInfo(ISimplePresenter simpleItemPresenter)
            : base(simpleItemPresenter)
        { }

        public override List<DocumentLink> GetCheckedDocuments()
        {
            // A fresh list on each call, holding only the saved-form link turned into a string.
            return new List<DocumentLink>() { new DocumentLink(DocumentIdentifier.SavedFormLink.ToString()) };
        }

        public override List<string> GetCheckedLinks(string commandName, bool includeChanged, string fieldAlias, string fieldKey, Allabex.Meta.DomainObjects.ControlSchema2 control)
        {
            // The command, field and control arguments play no part; the result is the single
            // saved-form link as a string.
            return GetCheckedDocuments().Select(x => x.Link).ToList();
        }

        public override List<string[]> GetCheckedValues(List<string> links, string closeCode)
        {
            // The same object link is paired with every given link. For links ["7","9"] and object
            // link 3, the result is [["3","7"],["3","9"]].
            return links.Select(link => new[]
                                        {
                                            DocumentIdentifier.ObjectLink.ToString(),
                                            link
                                        })
                        .ToList();
        }

        public override int GetEntityId()
        {
            // The entity id is the report's form link, and the entity object id below is its
            // object link.
            return DocumentIdentifier.FormLink;
        }

        public override int GetEntityObjectId()
        {
            return DocumentIdentifier.ObjectLink;
        }

        public override string ObjectCode
        {
            get { return DocumentIdentifier.ObjectCode; }
            set { throw new System.NotImplementedException(); }
        }

        public override string CloseCodeUnique
        {
            // Returns the same value as ObjectCode; for this document kind the unique close code
            // is the object code.
            get { return DocumentIdentifier.ObjectCode; }
        }

        public override DocumentLink ActiveLink
        {
            get
            {
                // Builds a new DocumentLink on each read, from the same saved-form link that
                // GetCheckedDocuments returns.
                return new DocumentLink(DocumentIdentifier.SavedFormLink.ToString());
            }
            set { throw new System.NotImplementedException(); }
        }
    }
}
