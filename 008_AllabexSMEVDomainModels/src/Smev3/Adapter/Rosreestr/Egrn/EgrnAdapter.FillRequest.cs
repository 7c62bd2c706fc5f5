/*
 * Builds the EGRN request object for an outgoing SMEV 3 message from cells of the outgoing data
 * set, always reading row 0 of table 0. FillRequestAsync clears the document references and then
 * asks helpers for the header, declarant, request details, delivery details and agreements,
 * awaiting each one in turn. The helpers report problems by adding to the shared parent protocol
 * instead of throwing. A missing declarant, for example, is recorded as an inner protocol. If the
 * parent protocol reports errors, no request is returned; otherwise the finished header is passed
 * to FillDocumentRefer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Allabex.SMEV.DomainModels.Documents;
using Allabex.SMEV.DomainModels.Documents.UuidModels;
using Allabex.SMEV.DomainModels.Enums;
using Allabex.SMEV.DomainModels.Enums.Extensions;
using Allabex.SMEV.DomainModels.Integration.Smev30;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Tools.Smev3;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.WS.Common;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using ToolsEnum = Allabex.SMEV.DomainModels.Tools.Enums;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
            where TEgrnStatementXml : IEgrnStatementXml, new()
            where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        /// <summary>
        /// The parts are built one after another in the initializer's order: header, declarant,
        /// details and delivery details. The agreements are built last, synchronously. Every helper
        /// receives the same protocol and data set, so a failure in one part does not stop the
        /// later parts from being built.
        /// </summary>
        protected override async Task<RequestEGRN_v0_18.TEGRNRequest> FillRequestAsync(
                Protocol parentProtocol,
                Smev3OutData outData,
                CancellationToken cancellationToken)
        {
            // Clearing first means references collected by an earlier call on this adapter
            // instance cannot leak into this request. The list stays empty if this call returns
            // null.
            this._documentRefer.Clear();

            // The ID goes through a nullable Guid before becoming a string, so an empty "id" cell
            // yields a null ID rather than a conversion of an empty value.
            var egrnStatement = new RequestEGRN_v0_18.TEGRNRequest
            {
                ID = outData.Data.GetCellValue(0, 0, "id").To<Guid?>().To<string>(),
                Header = await this.GetEgrnRequestHeaderAsync(
                        parentProtocol,
                        outData,
                        outData.Data,
                        cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false),
                Declarant = await this.GetEgrnRequestDeclarantAsync(
                        parentProtocol,
                        outData,
                        outData.Data,
                        cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false),
                RequestDetails = await this.GetEgrnRequestDetailsAsync(
                        parentProtocol,
                        outData,
                        outData.Data,
                        cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false),
                DeliveryDetails = await this.GetEgrnRequestDeliveryDetailsAsync(
                        parentProtocol,
                        outData,
                        outData.Data,
                        cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false),
                StatementAgreements = GetEgrnRequestAgreements(outData.Data),
            };

            // Callers must handle a null result. The partly built request is dropped even though
            // every part has already been created.
            if (parentProtocol.HasErrors)
            {
                return null;
            }

            // Document references are taken from the header only after the error check, so they
            // are filled only for a request that is actually returned.
            this.FillDocumentRefer(egrnStatement.Header);

            return egrnStatement;
        }

        /// <summary>
        /// Resolves the declarant through the integer "link_declarant" cell and returns the shared
        /// declarant builder's result for that id.
        /// </summary>
        private async Task<TSubject_v0_1.TEGRNRequestDeclarant> GetEgrnRequestDeclarantAsync(
                Protocol parentProtocol,
                Smev3OutData outData,
                DataSet data,
                CancellationToken cancellationToken)
        {
            var egrnRequestDeclarantIdHeader = data.GetCellValue(0, 0, "link_declarant").To<int?>();

            // A missing or unconvertible link is not thrown. It becomes a separate inner protocol
            // with one error, and the method returns null for the declarant.
            if ( !egrnRequestDeclarantIdHeader.HasValue )
            {
                var protocol = new Protocol("Формирование заявителя, представителя заявителя");

                protocol.Errors.Add("У заявки отсутствует заявитель");

                parentProtocol.InnerProtocols.Add(protocol);

                return null;
            }

            return await this.GetEgrnDeclarantAsync<TSubject_v0_1.TEGRNRequestDeclarant>(
                            parentProtocol,
                            outData,
                            egrnRequestDeclarantIdHeader.Value,
                            cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Builds the result delivery method from flat cells, then adds a request delivery method
        /// only when "enabled_request_delivery_method" is true.
        /// </summary>
        private async Task<TStatementCommons_v0_1.TEGRNRequestDeliveryDetails> GetEgrnRequestDeliveryDetailsAsync(
                Protocol parentProtocol,
                Smev3OutData outData,
                DataSet data,
                CancellationToken cancellationToken)
        {
            TStatementCommons_v0_1.TEGRNRequestResultDeliveryMethod resultDeliveryMethod =
                    new TStatementCommons_v0_1.TEGRNRequestResultDeliveryMethod
                    {
                        RecieveResultTypeCode =
                                data.GetCellValue(0, 0, "recieve_result_type_code")
                                        .To<string>(),
                    };

            string deliveryMethodEmail = data.GetCellValue(0, 0, "email").To<string>();
            // A blank or whitespace-only email is ignored, so the delivery type stays unset unless
            // a postal address follows.
            if ( !string.IsNullOrWhiteSpace(deliveryMethodEmail) )
            {
                resultDeliveryMethod.DeliveryMethodType =
                        TStatementCommons_v0_1.BasicResultDeliveryMethodType.MailMessage;
                resultDeliveryMethod.DeliveryMethod = deliveryMethodEmail;
            }

            var dataDeliveryMethodIdHeader =
                    data.GetCellValue(0, 0, "link_post_address")
                            .To<int?>();
            // This branch runs after the email branch and overwrites both the type and the method.
            // If the row has an email and "link_post_address" = 5, the result is PostAddress
            // carrying address 5, and the email is discarded.
            if ( dataDeliveryMethodIdHeader.HasValue )
            {
                var postalAddress =
                        await this.GetEgrnAddressAsync
                                        <TAddress_v0_1.TAddress>(
                                                parentProtocol,
                                                outData,
                                                dataDeliveryMethodIdHeader.Value,
                                                cancellationToken)
                                .ConfigureAwait(continueOnCapturedContext: false);

                resultDeliveryMethod.DeliveryMethodType =
                        TStatementCommons_v0_1.BasicResultDeliveryMethodType.PostAddress;
                resultDeliveryMethod.DeliveryMethod = postalAddress;
            }

#pragma warning disable CS0618
            var dataReceiveForm = data.GetCellValue(0, 0, "data_receive_form")
#pragma warning restore CS0618
                    .To<int?>();

            // The receive form is set only when the cell holds an integer, which
            // GetDataReceiveForm then maps. Otherwise the property keeps its default.
            if ( dataReceiveForm.HasValue )
            {
#pragma warning disable CS0618
                resultDeliveryMethod.DataReceiveForm =
#pragma warning restore CS0618
                        GetDataReceiveForm(dataReceiveForm.GetValueOrDefault());
            }

            var egrnRequestDeliveryDetails = new TStatementCommons_v0_1.TEGRNRequestDeliveryDetails
            {
                ResultDeliveryMethod = resultDeliveryMethod,
            };

            var enabledRequestDeliveryMethod =
                    data.GetCellValue(0, 0, "enabled_request_delivery_method").To<bool>();

            // When the flag is false or the cell is empty, only ResultDeliveryMethod is filled and
            // RequestDeliveryMethod stays unset.
            if ( !enabledRequestDeliveryMethod )
            {
                return egrnRequestDeliveryDetails;
            }

            var egrnRequestDeliveryMethod = new TStatementCommons_v0_1.TEGRNRequestDeliveryMethod
            {
                RegRightAuthority =
                        data.GetCellValue(0, 0, "reg_right_authority")
                                .To<string>(),
                Code =
                        data.GetCellValue(0, 0, "code")
                                .To<string>(),
                SpecialistNote =
                        data.GetCellValue(0, 0, "specialist_note")
                                .To<string>(),
            };

            string receivingMethodCode =
                    data.GetCellValue(0, 0, "receiving_method_code")
                            .To<string>();
            // A blank receiving method code leaves the property at its default instead of sending
            // whitespace.
            if ( !string.IsNullOrWhiteSpace(receivingMethodCode) )
            {
                egrnRequestDeliveryMethod.ReceivingMethodCode =
                        receivingMethodCode;
            }

            egrnRequestDeliveryDetails.RequestDeliveryMethod =
                    egrnRequestDeliveryMethod;

            return egrnRequestDeliveryDetails;
        }

        /// <summary>
        /// Combines the asynchronously built detail item with a note read synchronously from the
        /// same data set. Any error from building the item is left in the protocol for
        /// FillRequestAsync to check.
        /// </summary>
        private async Task<RequestEGRN_v0_18.TEGRNRequestDetails>
                GetEgrnRequestDetailsAsync(
                        Protocol parentProtocol,
                        Smev3OutData outData,
                        DataSet data,
                        CancellationToken cancellationToken)
        {
            var egrnRequestDetails = new RequestEGRN_v0_18.TEGRNRequestDetails
            {
                Item = await this.GetEgrnRequestDetailsItemAsync(
                                parentProtocol,
                                outData,
                                data,
                                cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false),
                Note =
                        GetEgrnRequestDetailsNote(data),
            };

            return egrnRequestDetails;
        }
    }
}
