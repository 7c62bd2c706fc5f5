/*
 * Declares interface contracts, nested in one static class, for a person's name and citizenship,
 * and for an orders response holding a code, a message and per-order entries.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.EPGU.ElkStatus
{
    using System.Collections.Generic;

    public static class ElkStatus
    {
        public interface IUserTypeDoc
        {
            string LastName { get; set; }
            string FirstName { get; set; }
            string MiddleName { get; set; }
            short Citizenship { get; set; }
        }

        public interface IOrdersResponseType
        {
            short Code { get; set; }
            string Message { get; set; }
            /// <summary>
            /// The interface declares only a getter, so implementers supply the list instance and
            /// callers fill it instead of assigning a new one.
            /// </summary>
            List<IOrdersResponseOrderType> OrdersList { get; }
        }

        public interface IOrdersResponseOrderType
        {
            long ElkOrderNumber { get; set; }
            string OrderNumber { get; set; }
            short Status { get; set; }
            string Message { get; set; }
        }
    }
}
