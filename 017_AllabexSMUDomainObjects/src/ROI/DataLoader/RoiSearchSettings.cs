/*
 * Holds the criteria for a ROI search and copies them through Clone, so a caller can change the
 * copy without affecting the original's Numbers list.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMU.DomainObjects.ROI.DataLoader
{
    [Serializable]
    public class RoiSearchSettings: ICloneable
    {
        public RoiSearchType SearchType { get; set; }
        public List<string> Numbers { get; set; }
        public string SubjectOkato { get; set; }
        public string RayonOkato { get; set; }
        public string NPunktType { get; set; }
        public string NPunktOkato { get; set; }
        public string StreetType { get; set; }
        public string Street { get; set; }
        public string House { get; set; }
        public string Apartment { get; set; }
        public string RSubjectOkato { get; set; }
        public string RightReg { get; set; }
        public string EncumbranceReg { get; set; }

        /// <summary>
        /// Strings are immutable in .NET, so the copy can share the same string values with the
        /// source.
        /// </summary>
        public object Clone()
        {
            var res = new RoiSearchSettings
            {
                SearchType = SearchType,
                SubjectOkato = SubjectOkato,
                RayonOkato = RayonOkato,
                NPunktType = NPunktType,
                NPunktOkato = NPunktOkato,
                StreetType = StreetType,
                Street = Street,
                House = House,
                Apartment = Apartment,
                RSubjectOkato = RSubjectOkato,
                RightReg = RightReg,
                EncumbranceReg = EncumbranceReg
            };
            // Numbers gets its own list, so adding to the clone's list leaves the source's list
            // unchanged; a null Numbers stays null rather than becoming an empty list.
            if (Numbers != null)
            {
                res.Numbers = new List<string>(Numbers);
            }
            return res;
        }
    }
}
