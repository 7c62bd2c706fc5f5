/*
 * Exposes two BPMS macro tasks that run SvodReportCalcServiceAdapter calculations. Each reads XML
 * from the first row of the request, deserializes it into a DataSet, packs it with the caller's
 * arguments and string parameters into a new positional argument array, and returns the adapter's
 * result serialized back to XML in a one-row answer. When the request has no rows or the XML
 * yields no DataSet, an empty answer is returned.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Smeta.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.BPMS;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Serialization;
using Allabex.Core.Tasks;

namespace Allabex.Smeta.DomainObjects.Tasks
{
    public class DocumentTasks
    {
        #region Константы
        /// <summary>
        /// Task names come from nameof, so renaming either method also changes the name passed to
        /// TaskAttribute.
        /// </summary>
        public const string SVOD_SERVICE_REPORT_CALC = nameof(SvodServiceReportCalc);
        public const string SVOD_SERVICE_REPORT_DETAIL = nameof(SvodServiceReportDetail);
        #endregion

        #region Методы
        [TaskAttribute(SVOD_SERVICE_REPORT_CALC)]
        public static BPMSMacroAnswerData SvodServiceReportCalc(
            Func<Type, IAdapter> adapterFactory,
            CommandArguments arguments,
            BPMSMacroRequestData data,
            string formCode,
            string depCode,
            string beginDate,
            string endDate,
            string version,
            string formAtr)
        {
            // The null-conditional chain treats null data, Docs or Rows the same as zero rows and
            // falls through to the empty answer.
            if ((data?.Docs?.Rows?.Length ?? 0) > 0)
            {
                // Only the first row is read; any further rows are ignored.
                var xml = data.Docs.Rows.First().VarText.Value;
                var smetyData = Serializer.XmlDeserialize<DataSet>(xml);
                if (smetyData != null)
                {
                    // The new arguments share the caller's ConnectionSettings and carry the
                    // original CommandArguments at position 0 and the DataSet at 1. The order is
                    // positional: formAtr sits at 6 and version at 7, the reverse of this method's
                    // parameter order.
                    var args = new CommandArguments(arguments.ConnectionSettings)
                    {
                        Arguments = new object[]
                        {
                            arguments,
                            smetyData,
                            formCode,
                            depCode,
                            beginDate,
                            endDate,
                            formAtr,
                            version
                        } 
                    };

                    var adapter = new SvodReportCalcServiceAdapter(AdapterContext.Instance);
                    var calcData = adapter.GetCalcData(args);

                    // The answer holds exactly one row whose VarText is the XML form of
                    // calcData.Value.
                    return new BPMSMacroAnswerData()
                    {
                        Docs = new BPMSMacroAnswerData.Doc()
                        {
                            Rows = new BPMSMacroAnswerData.Row[]
                            {
                                new BPMSMacroAnswerData.Row()
                                {
                                    VarText = new BPMSMacroAnswerData.Row.RowVarText()
                                    {
                                        Value = Serializer.XmlSerializeToString(calcData.Value)
                                    }
                                }
                            }
                        }
                    };
                }
            }
            // No Docs are set on this answer.
            return new BPMSMacroAnswerData();
        }

        [TaskAttribute(SVOD_SERVICE_REPORT_DETAIL)]
        public static BPMSMacroAnswerData SvodServiceReportDetail(
            Func<Type, IAdapter> adapterFactory,
            CommandArguments arguments,
            BPMSMacroRequestData data,
            string formCode,
            string depCode,
            string beginDate,
            string endDate,
            string version,
            string formNum,
            string rowCode,
            string colOrder)
        {
            if ((data?.Docs?.Rows?.Length ?? 0) > 0)
            {
                var xml = data.Docs.Rows.First().VarText.Value;
                var smetyData = Serializer.XmlDeserialize<DataSet>(xml);
                if (smetyData != null)
                {
                    // Ten positional entries: after the caller's arguments, the DataSet and
                    // formCode, depCode, beginDate and endDate come formNum at 6, version at 7,
                    // rowCode at 8 and colOrder at 9.
                    var args = new CommandArguments(arguments.ConnectionSettings)
                    {
                        Arguments = new object[]
                        {
                            arguments,
                            smetyData,
                            formCode,
                            depCode,
                            beginDate,
                            endDate,
                            formNum,
                            version,
                            rowCode,
                            colOrder
                        }
                    };

                    var adapter = new SvodReportCalcServiceAdapter(AdapterContext.Instance);
                    // Detail is called here in place of GetCalcData; the rest of the path matches
                    // SvodServiceReportCalc.
                    var calcData = adapter.Detail(args);

                    return new BPMSMacroAnswerData()
                    {
                        Docs = new BPMSMacroAnswerData.Doc()
                        {
                            Rows = new BPMSMacroAnswerData.Row[]
                            {
                                new BPMSMacroAnswerData.Row()
                                {
                                    VarText = new BPMSMacroAnswerData.Row.RowVarText()
                                    {
                                        Value = Serializer.XmlSerializeToString(calcData.Value)
                                    }
                                }
                            }
                        }
                    };
                }
            }
            return new BPMSMacroAnswerData();
        }
        #endregion
    }
}
