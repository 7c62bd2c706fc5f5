/*
 * Defines the contract and abstract base shared by place-registration responses, such as the
 * living and staying place responses, which override the abstract properties with their own XML
 * element names. The base derives NotFoundRegistration from Items, so callers can test for a
 * not-found answer without walking the list themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons;

namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU
{
    public class MvdGismuExportPlaceRegistration
    {
        public interface IPlaceRegistrationResponse
        {
            MvdGismuRegistrationCommons_v1_2_0.PersonInfo PersonInfo { get; set; }

            MvdGismuRegistrationCommons_v1_2_0.DocumentInfo Document { get; set; }

            string RegAddressType { get; set; }

            List<object> Items { get; set; }

            bool NotFoundRegistration { get; }
        }

        [Serializable()]
        public abstract class PlaceRegistrationResponse : IPlaceRegistrationResponse
        {
            /// <summary>
            /// XmlIgnore here keeps these abstract members out of the mapping, so only the
            /// overriding properties' element attributes apply.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract MvdGismuRegistrationCommons_v1_2_0.PersonInfo PersonInfo { get; set; }
            [System.Xml.Serialization.XmlIgnore]
            public abstract MvdGismuRegistrationCommons_v1_2_0.DocumentInfo Document { get; set; }
            [System.Xml.Serialization.XmlIgnore]
            public abstract string RegAddressType { get; set; }

            [System.Xml.Serialization.XmlIgnore]
            public abstract List<object> Items { get; set; }

            /// <summary>
            /// Recomputed from Items on every read, so it follows any later change to the list and
            /// needs no setter.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool NotFoundRegistration => HasNotFoundRegistration(Items);

            private static bool HasNotFoundRegistration(List<object> items)
            {
                // A null Items list counts as no not-found marker and yields false instead of
                // throwing.
                if (items == null)
                    return false;

                // True when any item implements the not-found marker interface, even if address
                // items sit beside it.
                return items.Any(o => o is MvdGismuRegistrationCommons_v1_2_0.INotFoundRegistration);
            }
        }

    }
}
