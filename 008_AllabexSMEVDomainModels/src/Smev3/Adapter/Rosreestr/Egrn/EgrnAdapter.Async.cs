namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    using global::Allabex.SMEV.Utils.Extensions.Data;
    using global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN;
    using global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Dictionary.DTerzone_v0_1;
    using global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
    using global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
    using global::Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using global::Allabex.SMEV.Utils.Extensions;
    using Autofac;
    using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnRequestEGRN;
    using Allabex.SMEV.XML.Extensions;

    /// <inheritdoc cref="EgrnAdapter"/>
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml>
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        /// <summary>
        /// Получить структуру "Сведения о лицах".
        /// </summary>
        /// <param name="parentProtocol">Протокол загрузки.</param>
        /// <param name="data">Данные из строки шаблона пакетной загрузки, описывающие структуру "Дополнительные параметры".</param>
        /// <param name="outData">Данные, сформированные для отправки в СМЭВ.</param>
        /// <param name="cancellationToken">Токен.</param>
        /// <returns>Структура "Сведения о лицах".</returns>
        protected virtual async Task<TAboutPersons> GetAboutPersonAsync(Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var abountPersonPeriodType = GetAboutPersonPeriodType(data);
            // The period kind is decided first, and GetPeriod then picks its fields from
            // about_person_date or the about_person_date_begin/about_person_date_end pair by that
            // kind.
            var period = new EgrnPeriodXml_v1_1_2().GetPeriod<TAboutPersonPeriod>(parentProtocol, data, abountPersonPeriodType, default, default, "about_person_date", "about_person_date_begin", "about_person_date_end");

            return new TAboutPersons()
            {
                Object = await this.GetReqObjectsAsync<TEGRNRequestObject>(parentProtocol, outData, data, 4, cancellationToken).ConfigureAwait(false),
                Period = period,
            };
        }

        /// <summary>
        /// Получить структуру "Сведения о копиях дел".
        /// </summary>
        /// <param name="parentProtocol">Протокол загрузки.</param>
        /// <param name="data">Данные из строки шаблона пакетной загрузки, описывающие структуру "Сведения о копиях дел".</param>
        /// <param name="outData">Данные, сформированные для отправки в СМЭВ.</param>
        /// <param name="cancellationToken">Токен.</param>
        /// <returns>Структура "Сведения о копиях дел".</returns>
        protected virtual async Task<TEGRNRequestCopyAction> GetCopyActionAsync(Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var request = new TEGRNRequestCopyAction()
            {
                Object = new TCopyActionObject()
                {
                    Number = data.GetCellValue(0, 0, "copy_num").To<string>(),
                    NumberType = GetCopyActionObjectNumType(data.GetCellValue(0, 0, "copy_num_type").To<int>()),
                },

                Document = await this.GetRequestDocumentsAsync(parentProtocol, outData, data, 1, cancellationToken).ConfigureAwait(false),
            };
            return request;
        }

        /// <summary>
        /// Получить структуру "Сведения о запрошенных границах".
        /// </summary>
        /// <param name="parentProtocol">Протокол загрузки.</param>
        /// <param name="data">Данные из строки шаблона пакетной загрузки, описывающие структуру "Сведения о запрошенных границах".</param>
        /// <param name="outData">Данные, сформированные для отправки в СМЭВ.</param>
        /// <param name="cancellationToken">Токен.</param>
        /// <returns>Структура "Сведения о запрошенных границах".</returns>
        protected virtual async Task<TExtractAreaAction> GetExtractAreaActionAsync(Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // The zone code is parsed into a nullable enum, so an empty cell leaves CodeZone null;
            // unlike the border type, this value is not checked before the area is built.
            var codeZone = data.GetCellValue(0, 0, "code_zone_code").To<string>().GetEnumValueByXmlEnumValue<DTerzone?>();
            var individualDesignation = new TIndividualDesignation();
            individualDesignation.CodeZone = codeZone;
            individualDesignation.CodeZoneDoc = data.GetCellValue(0, 0, "code_zone_doc").To<string>();
            individualDesignation.Index = data.GetCellValue(0, 0, "zone_index").To<string>();
            individualDesignation.NumberZone = data.GetCellValue(0, 0, "zone_num").To<string>();
            individualDesignation.Other = data.GetCellValue(0, 0, "zone_other").To<string>();

            var areaNum = data.GetCellValue(0, 0, "area_num").To<string>();
            // An empty cell or an unknown code yields null here, which the check on borderType
            // below reports as a missing field.
            var borderType = data.GetCellValue(0, 0, "border_type_code").To<string>().GetEnumValueByXmlEnumValue<TAreaBorderType?>();
            // The link is read as a plain int, so an empty cell becomes the default value and the
            // document lookup then fails the check on doc below.
            var linkLegalAct = data.GetCellValue(0, 0, "link_zone_legal_act").To<int>();

            var doc = await this.GetEgrnDocAsync<TDecisionAuthority>(parentProtocol, outData, linkLegalAct, cancellationToken).ConfigureAwait(false);
            // The legal-act document is fetched before the checks so that its absence is reported
            // together with the other missing fields rather than on its own.
            EgrnAdapter.Check(outData, !string.IsNullOrWhiteSpace(areaNum), "Не заполнено поле \"Реестровый номер границы зоны\".");
            EgrnAdapter.Check(outData, borderType.HasValue, "Не заполнено поле \"Вид объекта границы\".");
            EgrnAdapter.Check(outData, doc != null, "Не заполнено поле \"Наименование ОГВ или ОМСУ, принявшего решение об установлении зоны\".");

            // The three checks above only add errors to outData, so every missing field is
            // reported in one pass; this return stops the area from being built when any of them,
            // or any earlier step on the same outData, has failed.
            if (outData.HasErrors)
            {
                return null;
            }

            var request = new TExtractAreaAction()
            {
                Area = new TArea()
                {
                    Number = areaNum,
                    BorderType = borderType,
                    IndividualDesignation = individualDesignation,
                    LegalAct = doc,
                },
            };
            return request;
        }

        /// <summary>
        /// Получить структуру "Сведения о запрошенных границах".
        /// </summary>
        /// <param name="parentProtocol">Протокол загрузки.</param>
        /// <param name="data">Данные из строки шаблона пакетной загрузки, описывающие структуру "Сведения о запрошенных границах".</param>
        /// <param name="outData">Данные, сформированные для отправки в СМЭВ.</param>
        /// <param name="cancellationToken">Токен.</param>
        /// <returns>Структура "Сведения о запрошенных границах".</returns>
        protected virtual async Task<TExtractBorderAction> GetBorderActionAsync(Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // The border list is built first, so any errors from GetBordersAsync are already in
            // outData; this method still returns a request in that case.
            var borders = await this.GetBordersAsync(parentProtocol, outData, data, cancellationToken).ConfigureAwait(false);

            var border = new TBorder();
            border.BoundaryObjectRecordNumber = data.GetCellValue(0, 0, "border_num").To<string>();
            border.Borders = borders;

            // The border document is optional; with an empty link the Document element stays unset
            // and no error is recorded.
            var docId = data.GetCellValue(0, 0, "link_border_doc").To<int?>();
            if (docId != null)
            {
                var doc = await this.GetEgrnDocAsync<TDocumentSeries>(parentProtocol, outData, docId.Value, cancellationToken).ConfigureAwait(false);
                border.Document = doc;
            }

            var request = new TExtractBorderAction()
            {
                Border = border,
            };

            return request;
        }

        /// <summary>
        /// Получить структуру "Сведения о запрошенных данных".
        /// </summary>
        /// <param name="parentProtocol">Протокол загрузки.</param>
        /// <param name="data">Данные из строки шаблона пакетной загрузки, описывающие структуру "Сведения о запрошенных данных".</param>
        /// <param name="outData">Данные, сформированные для отправки в СМЭВ.</param>
        /// <param name="cancellationToken">Токен.</param>
        /// <returns>Структура "Сведения о запрошенных данных".</returns>
        protected virtual async Task<TExtractDataAction> GetExtractDataActionAsync(Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var request = await this.GetReqObjectsAsync<TEGRNRequestObject>(parentProtocol, outData, data, 2, cancellationToken).ConfigureAwait(false);
            // An empty object list is treated the same as null: the request is dropped and the
            // error goes into a child protocol named after this request type instead of into
            // outData.
            if (request == null || request.Count == 0)
            {
                var pr = new Allabex.SMEV.DomainModels.Tools.Protocol("Запрос на предоставление различных данных по ОН");
                pr.Errors.Add("Отсутствуют объекты недвижимости");
                parentProtocol.InnerProtocols.Add(pr);

                // Returning null here leaves outData without an error, so a caller that checks
                // only outData.HasErrors will not see this failure.
                return null;
            }

            // The request data type is optional here; an empty or unknown code leaves RequestType
            // null without an error.
            var requestDataType = data.GetCellValue(0, 0, "req_data_type_code").To<string>().GetEnumValueByXmlEnumValue<DRequestDataType?>();
            var extractDataAction = new TExtractDataAction()
            {
                RequestType = requestDataType,
                Object = request,
            };
            return extractDataAction;
        }
    }
}
