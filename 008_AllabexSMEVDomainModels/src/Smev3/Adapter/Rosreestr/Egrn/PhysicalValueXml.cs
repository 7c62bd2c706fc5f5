/*
 * Turns the rows of the third table in a DataSet into a list of EGRN physical values (areas,
 * lengths, volumes, money, floor counts) wrapped in a schema-specific ObjectPhysicalProperties.
 * GetPhysicalProperties calls GetPhysicalValues, which for each row maps the integer prop_type to
 * the shared PhysicalValueType enum and picks the concrete class for that kind. It then creates
 * that object and fills in Type, UnitType and Value. The shared enum is converted to the version's
 * enum through its integer value, so both must number their members alike. Unknown codes throw
 * rather than being skipped, so one bad row fails the whole call.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Allabex.SMEV.Utils.Extensions;
    using Allabex.SMEV.XML.Extensions;

    using EgrnObject = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject;

    /// <summary>
    /// ФизическоеЗначение ЕГРН
    /// </summary>
    /// <typeparam name="TObjectPhysicalProperties">Тип ObjectPhysicalProperties</typeparam>
    /// <typeparam name="TAreaPhysicalValue">Тип AreaPhysicalValue</typeparam>
    /// <typeparam name="TLengthPhysicalValue">Тип LengthPhysicalValue</typeparam>
    /// <typeparam name="TVolumePhysicalValue">Тип VolumePhysicalValue</typeparam>
    /// <typeparam name="TMoneyPhysicalValue">Тип MoneyPhysicalValue</typeparam>
    /// <typeparam name="TPhysicalValue">Тип PhysicalValue</typeparam>
    /// <typeparam name="TDUnitType">Тип DUnitType</typeparam>
    /// <typeparam name="TPhysicalValueType">Тип PhysicalValueType</typeparam>
    public abstract class PhysicalValueXml<
        TObjectPhysicalProperties, TAreaPhysicalValue, TLengthPhysicalValue,
        TVolumePhysicalValue, TMoneyPhysicalValue, TPhysicalValue, TDUnitType, TPhysicalValueType>
        where TObjectPhysicalProperties
        : class, EgrnObject.ITObjectPhysicalProperties<
            TPhysicalValue, TDUnitType, TPhysicalValueType>, new()
        where TAreaPhysicalValue
        : EgrnObject.ITAreaPhysicalValue<TDUnitType, TPhysicalValueType>
        where TLengthPhysicalValue
        : EgrnObject.ITLengthPhysicalValue<TDUnitType, TPhysicalValueType>
        where TVolumePhysicalValue
        : EgrnObject.ITVolumePhysicalValue<TDUnitType, TPhysicalValueType>
        where TMoneyPhysicalValue
        : EgrnObject.ITMoneyPhysicalValue<TDUnitType, TPhysicalValueType>
        where TPhysicalValue
        : EgrnObject.IPhysicalValue<TDUnitType, TPhysicalValueType>
        where TDUnitType : struct
        where TPhysicalValueType : struct
    {
        /// <summary>
        /// Получить физические свойства объекта
        /// </summary>
        /// <param name="data">Данные физических свойств</param>
        /// <returns>Физические свойства объекта</returns>
        public TObjectPhysicalProperties GetPhysicalProperties(DataSet data)
        {
            var physicalValues = GetPhysicalValues(data);
            // A table with no rows yields null, so the result is null rather than a properties
            // object with an empty Items list.
            if (physicalValues == null || physicalValues.Count == 0)
            {
                return null;
            }

            return new TObjectPhysicalProperties
                   {
                       Items = physicalValues
                   };
        }

        private static List<TPhysicalValue> GetPhysicalValues(DataSet data)
        {
            // The table index 2 is fixed: the DataSet must carry at least three tables, with the
            // physical properties in the third.
            if (data.Tables[2].Rows.Count == 0)
            {
                return null;
            }

            // Capacity is preset to the row count because every row produces exactly one value.
            var listPhysicalValues = new List<TPhysicalValue>(data.Tables[2].Rows.Count);
            // DataRowCollection is non-generic, so Cast<DataRow> is needed to get typed rows.
            foreach (var row in data.Tables[2].Rows.Cast<DataRow>())
            {
                // Each cell is converted with To<T>: prop_type is the 1 to 8 code decoded below,
                // and value is stored as decimal whatever the kind.
                var physicalValueType = row["prop_type"].To<int>();
                var unitType = row["unit_type_code"].To<string>();
                var value = row["value"].To<decimal>();

                var physicalValueTypeEnum = GetPhysicalValueType(physicalValueType);
                var physicalValueUnitType = unitType.GetEnumValueByXmlEnumValue<TDUnitType?>();
                // For example, prop_type 7 maps to Volume, so a TVolumePhysicalValue is created,
                // and its Type becomes the version enum member whose integer equals Volume's.
                var physicalValue = CreatePhysicalValue(physicalValueTypeEnum);

                // Type is set from the same enum value that chose the class, so the concrete class
                // and the Type field agree on kind.
                physicalValue.Type = GetPhysicalValueType(physicalValueTypeEnum);
                physicalValue.UnitType = physicalValueUnitType;
                physicalValue.Value = value;

                listPhysicalValues.Add(physicalValue);
            }

            return listPhysicalValues;
        }

        private static TPhysicalValue CreatePhysicalValue(
            EgrnObject.PhysicalValueType physicalValueType)
        {
            // Creates an instance of the concrete class chosen for the kind and returns it as
            // TPhysicalValue.
            return EgrnAdapter.CreateInstance<TPhysicalValue>(GetPhysicalValueObjType(physicalValueType));
        }

        private static Type GetPhysicalValueObjType(
            EgrnObject.PhysicalValueType physicalValueType)
        {
            // The map is rebuilt on each call. Both area kinds share TAreaPhysicalValue and the
            // three length-like kinds share TLengthPhysicalValue. NumberOfFloors has no
            // specialised class, so it uses the base TPhysicalValue.
            var physicalValueTypes = new Dictionary<EgrnObject.PhysicalValueType, Type>
                                     {
                                         {
                                             EgrnObject.PhysicalValueType.AreaOfFlat,
                                             typeof(TAreaPhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.AreaOfFlatIliving,
                                             typeof(TAreaPhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.Length,
                                             typeof(TLengthPhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.GeodeticHeight,
                                             typeof(TLengthPhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.NumberOfFloors,
                                             typeof(TPhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.Height,
                                             typeof(TLengthPhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.Volume,
                                             typeof(TVolumePhysicalValue)
                                         },
                                         {
                                             EgrnObject.PhysicalValueType.CadastralCost,
                                             typeof(TMoneyPhysicalValue)
                                         }
                                     };
            if (physicalValueTypes.TryGetValue(physicalValueType, out var type))
            {
                return type;
            }

            // This is reached for a kind absent from the map; all eight values produced by the
            // integer decoder are present in it.
            throw GetUnknownPhysicalValueTypeException(physicalValueType);
        }

        private static Exception GetUnknownPhysicalValueTypeException(
            EgrnObject.PhysicalValueType type)
        {
            // Returns a plain Exception carrying the enum value in its message; the caller is the
            // one that throws it.
            return new Exception($"Неизвестный тип физического свойства {type}.");
        }

        private static TPhysicalValueType GetPhysicalValueType(
            EgrnObject.PhysicalValueType value)
        {
            // This uses the same boxing cast as for cadastral numbers: unboxing the int succeeds
            // only when TPhysicalValueType is int or an int-based enum, and throws
            // InvalidCastException otherwise.
            return (TPhysicalValueType)(object)(int)value;
        }

        private static EgrnObject.PhysicalValueType GetPhysicalValueType(int value)
        {
            // Codes 1 to 8 map in order to the eight kinds. Zero, negative or larger codes throw
            // UnexpectedValueException with the raw value.
            switch (value)
            {
                case 1:
                    return EgrnObject.PhysicalValueType.AreaOfFlat;
                case 2:
                    return EgrnObject.PhysicalValueType.AreaOfFlatIliving;
                case 3:
                    return EgrnObject.PhysicalValueType.Length;
                case 4:
                    return EgrnObject.PhysicalValueType.GeodeticHeight;
                case 5:
                    return EgrnObject.PhysicalValueType.NumberOfFloors;
                case 6:
                    return EgrnObject.PhysicalValueType.Height;
                case 7:
                    return EgrnObject.PhysicalValueType.Volume;
                case 8:
                    return EgrnObject.PhysicalValueType.CadastralCost;
                default:
                    throw new Utils.Exceptions.UnexpectedValueException(value);
            }
        }
    }
}
