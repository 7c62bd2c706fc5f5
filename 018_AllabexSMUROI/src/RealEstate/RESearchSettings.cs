/*
 * Holds the parameters of one real-estate search as plain settable properties: a search type, an
 * object type, three string lists of numbers, address parts (several of them Okato values), and
 * RightReg/EncumbranceReg values. Every property is a bare get/set over its field, with no
 * validation, so any mix of values can be set whatever SearchType says. Clone gives an independent
 * copy: scalar values are copied by assignment, and each non-null number list is copied into a new
 * List, so changing the clone's lists leaves the original untouched.
 */
using System;
using System.Collections.Generic;
using Allabex.SMU.DomainObjects;

namespace Allabex.SMU.ROI.RealEstate
{
    /// <summary>
    /// Marked serializable so formatters that honour the attribute can persist instances; this only
    /// works if REObjectType is serializable as well.
    /// </summary>
    [Serializable]
    public class RESearchSettings : ICloneable
    {
        /// <summary>
        /// Nothing in this class links SearchType to which lists or address fields are filled;
        /// readers of the settings decide which values to use.
        /// </summary>
        private RESearchType searchType;
        private REObjectType objectType;
        /// <summary>
        /// These lists may be null, and the getters hand out the live list, so a caller that adds
        /// to it changes this instance.
        /// </summary>
        private List<string> cadastrNumbers;
        private List<string> objectNumbers;
        private List<string> oldNumbers;

        private string subjectOkato;
        private string rayonOkato;
        private string npunktType;
        private string npunktOkato;
        private string streetType;
        private string street;
        private string house;
        private string apartment;
        private string rSubjectOkato;
        private string rightReg;
        private string encumbranceReg;

        public RESearchType SearchType
        {
            get { return searchType; }
            set { searchType = value; }
        }
        public REObjectType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }
        public List<string> CadastrNumbers
        {
            get { return cadastrNumbers; }
            set { cadastrNumbers = value; }
        }
        public List<string> ObjectNumbers
        {
            get { return objectNumbers; }
            set { objectNumbers = value; }
        }
        public List<string> OldNumbers
        {
            get { return oldNumbers; }
            set { oldNumbers = value; }
        }

        public string SubjectOkato
        {
            get { return subjectOkato; }
            set { subjectOkato = value; }
        }
        public string RayonOkato
        {
            get { return rayonOkato; }
            set { rayonOkato = value; }
        }
        public string NPunktType
        {
            get { return npunktType; }
            set { npunktType = value; }
        }
        public string NPunktOkato
        {
            get { return npunktOkato; }
            set { npunktOkato = value; }
        }
        public string StreetType
        {
            get { return streetType; }
            set { streetType = value; }
        }
        public string Street
        {
            get { return street; }
            set { street = value; }
        }
        public string House
        {
            get { return house; }
            set { house = value; }
        }
        public string Apartment
        {
            get { return apartment; }
            set { apartment = value; }
        }
        public string RSubjectOkato
        {
            get { return rSubjectOkato; }
            set { rSubjectOkato = value; }
        }

        public string RightReg
        {
            get { return rightReg; }
            set { rightReg = value; }
        }
        public string EncumbranceReg
        {
            get { return encumbranceReg; }
            set { encumbranceReg = value; }
        }



        /// <summary>
        /// Returns object as ICloneable requires, so callers must cast the result back to
        /// RESearchSettings.
        /// </summary>
        public object Clone()
        {
            // Strings are immutable, so sharing their references between original and clone is
            // enough to keep the two independent.
            var clone = new RESearchSettings()
                {
                    SearchType = this.SearchType,
                    ObjectType = this.ObjectType,
                    SubjectOkato = this.SubjectOkato,
                    RayonOkato = this.RayonOkato,
                    NPunktType = this.NPunktType,
                    NPunktOkato = this.NPunktOkato,
                    StreetType = this.StreetType,
                    Street = this.Street,
                    House = this.House,
                    Apartment = this.Apartment,
                    RSubjectOkato = this.RSubjectOkato,
                    RightReg = this.RightReg,
                    EncumbranceReg = this.EncumbranceReg,
                };
            // A null list stays null in the clone rather than becoming empty, so code that tells
            // null from empty sees the same state in both copies; the copy constructor copies the
            // elements into a fresh list.
            if (this.CadastrNumbers != null)
                clone.CadastrNumbers = new List<string>(this.CadastrNumbers);
            if (this.ObjectNumbers != null)
                clone.ObjectNumbers = new List<string>(this.ObjectNumbers);
            if (this.OldNumbers != null)
                clone.OldNumbers = new List<string>(this.OldNumbers);

            return clone;
        }
    }
}
