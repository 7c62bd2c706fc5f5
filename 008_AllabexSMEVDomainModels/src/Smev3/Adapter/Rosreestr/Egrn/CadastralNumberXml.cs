/*
 * Builds an EGRN cadastral number object of a schema-specific type from a DataSet, filling in its
 * number and number type. The first GetCadastralNumber reads num_type and num and returns null
 * when both are absent. When only one is absent, it records a child protocol error and returns
 * null. Otherwise it maps the numeric code through the shared CadastralNumberType enum to the
 * version's own enum. The generic overload skips validation and takes the number type directly;
 * both overloads rely on the shared and version enums having the same integer values.
 */
namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using System.Data;

    using Allabex.SMEV.DomainModels.Tools;
    using Allabex.SMEV.Utils.Exceptions;
    using Allabex.SMEV.Utils.Extensions;
    using Allabex.SMEV.Utils.Extensions.Data;

    using EgrnObject = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnObject;

    /// <summary>
    /// КдастровыйНомер ЕГРН
    /// </summary>
    /// <typeparam name="TCadastralNumberBase">Тип кадастрового номера</typeparam>
    /// <typeparam name="TCadastralNumberType">Тип типа кадастрового номера</typeparam>
    public abstract class CadastralNumberXml<TCadastralNumberBase, TCadastralNumberType>
        where TCadastralNumberBase : class
                                   , EgrnObject.ITCadastralNumberBase<TCadastralNumberType>
        where TCadastralNumberType : struct
    {
        /// <summary>
        /// Получить кадастровый номер
        /// </summary>
        /// <param name="parentProtocol">Родительский протокол</param>
        /// <param name="data">Данные</param>
        /// <param name="tCadNumType">Тип кадастрового номера</param>
        /// <returns>Кадастровый номер</returns>
        public TCadastralNumberBase GetCadastralNumber(Protocol parentProtocol, DataSet data, System.Type tCadNumType)
        {
            int? numType = data.GetCellValue(0, 0, "num_type").To<int?>();
            string num = data.GetCellValue(0, 0, "num").To<string>();

            // When both fields are empty there is no cadastral number at all, so null is returned
            // with no protocol entry, unlike the case where only one field is missing.
            if (numType == null && string.IsNullOrWhiteSpace(num))
            {
                return null;
            }

            if (!CheckCadastralNumber(parentProtocol, numType, num))
            {
                return null;
            }

            var cadastralNumber = EgrnAdapter.CreateInstance<TCadastralNumberBase>(tCadNumType);
            // The mapping has two steps: code 2 becomes CadastralNumberType.Conditional, then its
            // integer value is unboxed as TCadastralNumberType. A code other than 1, 2 or 3 passes
            // validation but throws UnexpectedValueException here.
            var numberType = GetCadastralNumberType(GetCadastralNumberType(numType));
            cadastralNumber.Number = num;
            cadastralNumber.NumberType = numberType;

            return cadastralNumber;
        }

        private static bool CheckCadastralNumber(Protocol parentProtocol, int? numType, string num)
        {
            // Errors go into a fresh protocol, which is attached to the parent only when it has
            // errors. By this point at most one of the two fields can be missing, so a failing
            // protocol holds exactly one error.
            var protocol = new Protocol("Объект");

            if (numType == null)
            {
                protocol.Errors.Add("Необходимо заполнить поле \"Тип номера\"");
            }

            if (string.IsNullOrWhiteSpace(num))
            {
                protocol.Errors.Add("Необходимо заполнить поле \"Номер\"");
            }

            if (protocol.HasErrors)
            {
                parentProtocol.InnerProtocols.Add(protocol);
            }

            return !protocol.HasErrors;
        }

        private static EgrnObject.CadastralNumberType GetCadastralNumberType(int? numType)
        {
            if (numType.HasValue)
            {
                switch (numType.Value)
                {
                    case 1:
                        return EgrnObject.CadastralNumberType.Cadastral;
                    case 2:
                        return EgrnObject.CadastralNumberType.Conditional;
                    case 3:
                        return EgrnObject.CadastralNumberType.Old;
                }
            }

            throw new UnexpectedValueException(numType);
        }

        /// <summary>
        /// Получить кадастровый номер
        /// </summary>
        /// <param name="numberType">Тип кадастрового номера</param>
        /// <param name="data">Данные</param>
        /// <param name="numberColumn">Имя колонки с номером</param>
        /// <typeparam name="T">Тип кадастрового номера</typeparam>
        /// <returns>Кадастровый номер</returns>
        public T GetCadastralNumber<T>(
            EgrnObject.CadastralNumberType numberType, DataSet data, string numberColumn)
            where T : TCadastralNumberBase
        {
            var cadastralNumber = EgrnAdapter.CreateInstance<T>();
            cadastralNumber.NumberType = GetCadastralNumberType(numberType);
            cadastralNumber.Number = data.GetCellValue(0, 0, numberColumn).To<string>();
            return cadastralNumber;
        }

        private static TCadastralNumberType GetCadastralNumberType(
            EgrnObject.CadastralNumberType numberType)
        {
            // Boxing to object and unboxing lets an int become a generic struct. This succeeds
            // only when TCadastralNumberType is int or an enum whose underlying type is int;
            // otherwise it throws InvalidCastException.
            return (TCadastralNumberType)(object)(int)numberType;
        }
    }
}
