/*
 * Builds parts of EGRN XML payloads from database query results. It maps document-kind enum values
 * to generated XML classes, loads address fragments by link and assembles previous-holder data and
 * city address lists. Every address lookup goes through CreateGetEditOutcomeAddress, which yields
 * a GetEditOutcome bound to "EGRN_ADR"; its GetObjectAsync is given a callback that delegates to
 * EgrnAddressXml_v1_1_2.CreateAddressObject<T>. CreatePreviousData_ reads table index 2 and
 * CreateCities_ reads table index 3, so the DataSet passed in must contain at least those tables.
 * The small nested classes pair a protocol with a statement file, a subject with its statement
 * type, and an address with its XSD.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.DomainModels.Properties;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Smev3.BusinessDataTypes.BaseDataTypes._3._5._1._2.v0._7._2.v0._1.OfferResponse.Base;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Utilities;
using Allabex.SMEV.Smev3.DomainObjects;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.Commons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TAddress_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TEntity_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TObject_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TPackage_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSignature_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    /// <summary>
    /// Базовый класс для адаптеров ЕГРН
    /// </summary>
    /// <typeparam name="TEgrnStatementXml">Тип XML заявления на предоставление выписки из ЕГРН или заявления о государственном кадастровом учете и (или) государственной регистрации прав</typeparam>
    /// <typeparam name="TEgrnRequestXml">Тип XML запроса выписки из ЕГРН</typeparam>
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter 
        where TEgrnStatementXml : IEgrnStatementXml, new() 
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        /// <summary>
        /// Получение типа документа
        /// </summary>
        /// <param name="docType"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private static Type GetDocType(XmlDocType docType)
        {
            // The lookup table is rebuilt on every call. Each XmlDocType value maps to the
            // generated class of the same name, so the result can be used where the concrete XML
            // document type must be chosen at run time.
            var z = new Dictionary<XmlDocType, Type>
            {
                { XmlDocType.TDocument, typeof(TDocument) },
                { XmlDocType.TBasicStrictDocument, typeof(TBasicStrictDocument) },
                { XmlDocType.TBasicRequestDocument, typeof(TBasicRequestDocument) },
                { XmlDocType.TRequestDocument, typeof(TRequestDocument) },
                { XmlDocType.TStrictDocument, typeof(TStrictDocument) },
                { XmlDocType.TConfirmPrivilege, typeof(TConfirmPrivilege) },
                { XmlDocType.TDocumentSeries, typeof(TDocumentSeries) },
                { XmlDocType.TDocumentWithNumber, typeof(TDocumentWithNumber) },
                { XmlDocType.TIdDocumentRestr, typeof(TIdDocumentRestr) },
                { XmlDocType.TLegalAct, typeof(TLegalAct) },
                { XmlDocType.TInterdepDocument, typeof(TInterdepDocument) },
                { XmlDocType.TLegalActRestr, typeof(TLegalActRestr) },
                { XmlDocType.TMapPlanDocumentRestr, typeof(TMapPlanDocumentRestr) },
                { XmlDocType.TOtherDocumentRestr, typeof(TOtherDocumentRestr) },
                { XmlDocType.TPaymentDocument, typeof(TPaymentDocument) },
                { XmlDocType.TPaymentDocumentRestr, typeof(TPaymentDocumentRestr) },
                { XmlDocType.TPowerOfAttorneyRestr, typeof(TPowerOfAttorneyRestr) },
                { XmlDocType.TDecisionAuthority, typeof(TDecisionAuthority) }
            };
            if (z.TryGetValue(docType, out var t))
            {
                return t;
            }
            // Any enum value not listed above, including one added to XmlDocType later without an
            // entry here, ends in a plain Exception rather than a null type.
            throw GetUnknownDocTypeException(docType);
        }

        /// <summary>
        /// Возвращает исключение указывающее что был передан неизвестный тип документа.
        /// </summary>
        /// <param name="docType"></param>
        /// <returns></returns>
        private static Exception GetUnknownDocTypeException(XmlDocType docType)
        {
            // The exception is returned rather than thrown, so callers write "throw
            // GetUnknownDocTypeException(...)" and the compiler still sees the throw on that path.
            // The message embeds the enum value's name.
            return new Exception($"Неизвестный тип документа {docType}.");
        }
        
        /// <summary>
        /// Validates an address object with the given verifier and returns the list that Verify
        /// produces. When verify is null, a new XmlVerify is built from the single xsd. Only the
        /// local parameter is replaced, so a caller passing null gets a fresh verifier on every
        /// call and never sees it.
        /// </summary>
        private static List<string> CheckAddressByXsd<T>(
            Tools.XmlVerify verify, T address, string xsd) where T: TAddressCityBase
        {
            if (verify == null)
            {
                verify = new(new[] { xsd });
            }
            
            return verify.Verify(address);
        }

        /// <summary>
        /// Resolves several address links in one GetObjectAsync call and returns its dictionary as
        /// is, keyed by string. The callback ignores its dataSource argument and builds each object
        /// as type T from the row data through a single EgrnAddressXml_v1_1_2 instance.
        /// </summary>
        private async Task<Dictionary<string, T>> GetEgrnAddressAsync<T>(Protocol parentProtocol, Smev3OutData outData, List<int> links, CancellationToken cancellationToken) 
            where T : TAddressCityBase
        {
            var getAddr = CreateGetEditOutcomeAddress(outData);
            var addressXml = new EgrnAddressXml_v1_1_2();
            
            var res = await getAddr.GetObjectAsync(parentProtocol, links, (protocol, dataSource, data, ct) =>
            {
                return addressXml.CreateAddressObject<T>(protocol, outData, data, ct);
            }, cancellationToken).ConfigureAwait(false);

            return res;
        }

        /// <summary>
        /// Single-link form of the lookup above. The result is wrapped with the XSD property of the
        /// same EgrnAddressXml_v1_1_2 instance, read only after the await has completed, so the
        /// object and its XSD travel together to later checks.
        /// </summary>
        private async Task<Address<T>> GetEgrnAddressAsync<T>(Protocol parentProtocol, Smev3OutData outData, int link, CancellationToken cancellationToken) 
            where T : TAddressCityBase
        {
            var getAddr = CreateGetEditOutcomeAddress(outData);
            var addressXml = new EgrnAddressXml_v1_1_2();
            
            var addrT = await getAddr.GetObjectAsync(parentProtocol, link, (protocol, dataSource, data, ct) =>
            {
                return addressXml.CreateAddressObject<T>(protocol, outData, data, ct);
            }, cancellationToken).ConfigureAwait(false);

            return new Address<T>()
            {
                Adr = addrT,
                XSD = addressXml.XSD
            };
        }

        /// <summary>
        /// The "EGRN_ADR" key chooses the address source for both GetEgrnAddressAsync overloads, so
        /// both read from the same place.
        /// </summary>
        private GetEditOutcome CreateGetEditOutcomeAddress(Smev3OutData outData)
        {
            return CreateGetEditOutcomeAsync(outData, "EGRN_ADR");
        }

        /// <summary>
        /// Holds a protocol together with the statement file produced under it.
        /// </summary>
        private class EgrnRequestFile
        {
            public Protocol Protocol { get; set; }
            public string StatementFile { get; set; }
        }

        /// <summary>
        /// Holds a subject together with the statement role it is sent under.
        /// </summary>
        private class SubjectObj
        {
            public TSubject Subject { get; set; }
            public BasicStatementSubjectType SubjectType { get; set; }
        }
        
        /// <summary>
        /// Couples an address object with the XSD it should be checked against, for example by
        /// CheckAddressByXsd.
        /// </summary>
        private class Address<T>
        {
            public string XSD { get; set; }
            public T Adr { get; set; }
        }
        
        /// <summary>
        /// Формирование данных о прежних правообладателях
        /// </summary>
        /// <param name="parentProtocol"></param>
        /// <param name="outData"></param>
        /// <param name="data"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<TBasicPersonPreviousData> CreatePreviousData_(
            Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, 
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            // With no rows in table 2 the method returns null instead of an object holding three
            // empty lists.
            if (data.Tables[2].Rows.Count == 0)
            {
                return null;
            }
            
            var res = new TBasicPersonPreviousData
            {
                FIO = new List<TFIO>(),
                Address = new List<TAddress>(),
                IDDocumentRef = new List<TDocumentRefer>()
            };
                
            // The data_type column of each row decides which list the row feeds, and values
            // outside the three cases are skipped. Example: rows with data_type 1, 2, 1 and a
            // non-null link_address give two FIO entries and one address.
            foreach (var subj in data.Tables[2].Rows.Cast<DataRow>())
            {
                var dataType = ConvertExtension.To<int>(subj["data_type"]);
                switch (dataType)
                {
                    case (int)PreviousDataType.FIO: //1 - ФИО
                        var fio = new TFIO
                        {
                            Surname = ConvertExtension.To<string>(subj["fm"]),
                            Firstname = ConvertExtension.To<string>(subj["im"]),
                            Patronymic = ConvertExtension.To<string>(subj["ot"])
                        };
                        res.FIO.Add(fio);
                        break;
                    case (int)PreviousDataType.Address: //2 - Адрес
                        var linkAddr = ConvertExtension.To<int?>(subj["link_address"]);
                        // A row of address type with a null link_address adds nothing and raises
                        // no error.
                        if (linkAddr != null)
                        {
                            var addr = await GetEgrnAddressAsync<TAddress>(parentProtocol, outData, linkAddr.Value, cancellationToken).ConfigureAwait(false);
                            res.Address.Add(addr.Adr);
                        }

                        break;
                    case (int)PreviousDataType.IdDoc: //3 - Документ удостоверяющий личность
                        var li = ConvertExtension.To<int?>(subj["link_doc"]);
                        if (li != null)
                        {
                            // The identity document is resolved by link as a TIdDocumentRestr, and
                            // its reference is added to the list.
                            var doc = await GetDocumentReferAsync<TIdDocumentRestr>(parentProtocol, outData,
                                li.Value, cancellationToken).ConfigureAwait(false);
                            res.IDDocumentRef.Add(doc);
                        }

                        break;
                    default:
                        break;
                }
            }

            // Empty lists are turned into null. Example: if only FIO rows were present, Address
            // and IDDocumentRef end up null while FIO keeps its entries.
            if (res.FIO.Count == 0)
            {
                res.FIO = null;
            }

            if (res.Address.Count == 0)
            {
                res.Address = null;
            }

            if (res.IDDocumentRef.Count == 0)
            {
                res.IDDocumentRef = null;
            }

            return res;
        }
        
        /// <summary>
        /// Формирование адреса
        /// </summary>
        /// <param name="parentProtocol"></param>
        /// <param name="outData"></param>
        /// <param name="data"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<List<TAddressCity>> CreateCities_(
            Allabex.SMEV.DomainModels.Tools.Protocol parentProtocol, 
            Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
        {
            var cities = new List<TAddressCity>();
            
            // Produces one TAddressCity per row of table 3, in row order. An empty table yields an
            // empty list, not null.
            foreach (var subj in data.Tables[3].Rows.Cast<DataRow>())
            {
                var city = new TAddressCity
                {
                    ID = ConvertExtension.To<string>(subj["id"]),
                    Index = ConvertExtension.To<string>(subj["index_city"]),
                    CodeOKTMO = ConvertExtension.To<string>(subj["code_oktmo_kladr"]),
                    CodeOKATO = ConvertExtension.To<string>(subj["code_okato"]),
                };
                
                // The region lookup uses parentProtocol.Link instead of a column of the row. Every
                // city therefore receives the same set of regions, fetched again on each pass of
                // the loop.
                var regions = await GetEgrnAddressAsync<TAddressRegion>(
                    parentProtocol, outData, new() { parentProtocol.Link }, cancellationToken).ConfigureAwait(false);
                city.Region = regions.Select(pair => pair.Value).ToList();

                var name = ConvertExtension.To<string>(subj["name"]);

                // data_type_city picks which one of five lists receives the shared name, with the
                // type taken from the matching type_* column. Example: a value equal to
                // CityType.Street fills only Street, from type_street. An unknown value leaves all
                // five lists null.
                var cType = ConvertExtension.To<int>(subj["data_type_city"]);
                switch (cType)
                {
                    case (int)CityType.District:
                        city.District = new List<TAddressDistrict>()
                        {
                            new TAddressDistrict()
                            {
                                Type = ConvertExtension.To<string>(subj["type_district"]),
                                Name = name
                            }
                        };
                        break;
                    case (int)CityType.City:
                        city.City = new List<TAddressOrdinary>()
                        {
                            new TAddressOrdinary()
                            {
                                Type = ConvertExtension.To<string>(subj["type_city"]),
                                Name = name
                            }
                        };
                        break;
                    case (int)CityType.Urban:
                        city.UrbanDistrict = new List<TAddressOrdinary>()
                        {
                            new TAddressOrdinary()
                            {
                                Type = ConvertExtension.To<string>(subj["type_urbandistrict"]),
                                Name = name
                            }
                        };
                        break;
                    case (int)CityType.Sovereigty:
                        city.Sovereignty = new List<TAddressOrdinary>()
                        {
                            new TAddressOrdinary()
                            {
                                Type = ConvertExtension.To<string>(subj["type_sovereignty"]),
                                Name = name
                            }
                        };
                        break;
                    case (int)CityType.Street:
                        city.Street = new List<TAddressOrdinary>()
                        {
                            new TAddressOrdinary()
                            {
                                Type = ConvertExtension.To<string>(subj["type_street"]),
                                Name = name
                            }
                        };
                        break;
                    default:
                        break;
                }

                var lBorder = ConvertExtension.To<int?>(subj["link_border"]);
                // The "is > 0" pattern rejects a null link as well as zero or negative values.
                // Example: link_border 0 leaves Borders unset and no lookup is made.
                if (lBorder is > 0)
                {
                    var border = await GetEgrnAddressAsync<TAddressCityBorder>(
                        parentProtocol, outData, lBorder.Value, cancellationToken).ConfigureAwait(false);

                    city.Borders = new List<TAddressCityBorder> { border.Adr };
                }
                
                // Same rule as for borders: only a positive link_locality triggers a lookup, and
                // the result becomes a one-element Locality list.
                var lLocality = ConvertExtension.To<int?>(subj["link_locality"]);
                if (lLocality is > 0)
                {
                    var localy = await GetEgrnAddressAsync<TAddressLocality>(
                        parentProtocol, outData, lLocality.Value, cancellationToken).ConfigureAwait(false);

                    city.Locality = new List<TAddressLocality> { localy.Adr };
                }

                // The city is added after all its optional parts are filled, so a city missing a
                // border or locality link is still included.
                cities.Add(city);
            }

            return cities;
        }
    }
}
