/*
 * Contracts for the parties to a statement: a notary with name, tax number and incoming date, and
 * a statement subject whose payload is an untyped object.
 */
using System;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public class EgrnSubject
    {
        public interface INotary
        {
            string Surname { get; set; }
            bool SurnameSpecified { get; }
            string Firstname { get; set; }
            bool FirstnameSpecified { get; }
            string Patronymic { get; set; }
            bool PatronymicSpecified { get; }
            string INN { get; set; }
            bool INNSpecified { get; }
            DateTime? IncomingDate { get; set; }
            bool IncomingDateSpecified { get; }
        }

        /// <summary>
        /// An empty marker interface: a type opts in by naming it, and gains no members.
        /// </summary>
        public interface ISubject
        {
        }

        public interface IBasicStatementSubject
        {
            /// <summary>
            /// Subject is typed as object, so callers must check its runtime type before use.
            /// </summary>
            object Subject { get; set; }
            string DeclarantKind { get; set; }
            bool DeclarantKindSpecified { get; }
            string Id { get; set; }
            bool IdSpecified { get; }
        }

        /// <summary>
        /// Adds no members; it only marks a subject that acts as the declarant on a request.
        /// </summary>
        public interface IEGRNRequestDeclarant : IBasicStatementSubject
        {
        }
    }
}
