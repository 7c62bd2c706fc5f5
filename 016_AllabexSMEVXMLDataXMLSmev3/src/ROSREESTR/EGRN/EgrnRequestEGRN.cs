/*
 * Shared shapes for registry requests: a period, an interval, a numbered object to copy, a
 * notification and a request id. Optional members come in value and Specified pairs, as elsewhere
 * in these contracts.
 */
using System;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public class EgrnRequestEGRN
    {
        public enum PeriodType
        {
            /// <summary>
            /// Starts at 1, so a default PeriodType of 0 names no kind.
            /// </summary>
            Date = 1,
            DateEnd,
            DateStart,
            Interval,
            // The name the statement adapter uses for a period on a date.
            DateValue = Date,
        }


        #region Интерфейсы

        public interface IBasePeriod<TPeriodType> where TPeriodType : struct
        {
            /// <summary>
            /// Period is typed as object, so nothing checks it against PeriodType; whoever sets one
            /// must set the other to match.
            /// </summary>
            object Period { get; set; }
            TPeriodType PeriodType { get; set; }
        }
        public interface ICopyActionObject<TNumberType> where TNumberType : struct
        {
            string Number { get; set; }
            bool NumberSpecified { get; }
            TNumberType NumberType { get; set; }
        }
        public interface IInterval
        {
            /// <summary>
            /// Either end may be null on its own, which gives an open interval; nothing here checks
            /// that DateStart precedes DateEnd.
            /// </summary>
            DateTime? DateStart { get; set; }
            bool DateStartSpecified { get; }
            DateTime? DateEnd { get; set; }
            bool DateEndSpecified { get; }
        }

        /// <summary>
        /// Уведомление запросов ЕГРН.
        /// </summary>
        public interface IRequestEGRNNotification
        {
            string ObjectCadastralNumber { get; set; }
            bool ObjectCadastralNumberSpecified { get; }
        }

        public interface IEGRNRequest
        {
            string ID { get; set; }
            bool IDSpecified { get; }
        }
        /// <summary>
        /// Neither this interface nor the next adds a member; they only mark two roles over the
        /// same period shape.
        /// </summary>
        public interface IPeriod<TPeriodType> : IBasePeriod<TPeriodType> where TPeriodType : struct
        {
        }
        public interface IAboutPersonPeriod<TPeriodType> : IBasePeriod<TPeriodType> where TPeriodType : struct
        {
        }
        #endregion //Интерфейсы
    }
}
