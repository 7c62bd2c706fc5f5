/*
 * Enums and generic interfaces that describe a registry object: its cadastral number, its measured
 * physical values and its basic identity. Classes for different schema versions can then be
 * handled through one contract. Each optional value is paired with a read-only Specified flag,
 * which XmlSerializer reads to decide whether to write the element.
 */
using System.Collections.Generic;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public class EgrnObject
    {
        public enum CadastralNumberType
        {
            /// <summary>
            /// Numbering starts at 1, so 0, the default of an unset non-nullable NumberType,
            /// matches no member.
            /// </summary>
            CadastralNumber = 1,
            ConditionalNumber,
            OldCadastralNumber,
            // The names the statement adapters use for the same three kinds.
            Cadastre = CadastralNumber,
            /// <summary>
            /// Each alias shares its original's value, so a switch cannot list both as cases, and
            /// ToString may return either name.
            /// </summary>
            Uncadastre = ConditionalNumber,
            OldNumber = OldCadastralNumber,
        }
        public enum PhysicalValueType
        {
            /// <summary>
            /// Numbering starts at 1 here too, so a value left at 0 is no named kind.
            /// </summary>
            Area = 1,
            BuiltupArea,
            Length,
            Height,
            Depth,
            OccurenceDepth,
            Volume,
            Cost,
            Radius,
            VolumeMerit,
            Light,
            Temperature,
        }



        #region Интерфейсы

        public interface ICadastralNumberBase<TCadastralNumberType> where TCadastralNumberType : struct
        {
            string Number { get; set; }
            bool NumberSpecified { get; }
            TCadastralNumberType NumberType { get; set; }
        }

        public interface IObjectPhysicalProperties<TPhysicalValue, TDUnitType, TPhysicalValueType>
            where TPhysicalValue : EgrnObject.IPhysicalValue<TDUnitType, TPhysicalValueType>
            where TDUnitType : struct
            where TPhysicalValueType : struct
        {
            List<TPhysicalValue> Items { get; set; }
        }

        public interface IPhysicalValue<TDUnitType, TPhysicalValueType>
            : IXml
            where TDUnitType : struct
            where TPhysicalValueType : struct
        {
            /// <summary>
            /// The struct constraints make UnitType and Type real Nullable&lt;T&gt;; Type and
            /// TypeSerializable stay in step only if an implementer links them.
            /// </summary>
            TDUnitType? UnitType { get; set; }
            bool UnitTypeSpecified { get; }
            decimal Value { get; set; }
            TPhysicalValueType? Type { get; set; }
            TPhysicalValueType TypeSerializable { get; set; }
            bool TypeSerializableSpecified { get; }
        }


        public interface IBasicObject
        {
            string ObjectTypeCode { get; set; }
            bool ObjectTypeCodeSpecified { get; }
            string CustomTypeDesc { get; set; }
            bool CustomTypeDescSpecified { get; }
            string ID { get; set; }
            bool IDSpecified { get; }
        }

        #endregion //Интерфейсы
    }
}
