/*
 * Sends answers about goods documents over the SUR channel, opens a document route view and
 * imports a registry list from a remote OData service. Each method is a separate task found by its
 * Task attribute, and the methods share no state. The two step tasks run in the presenter's
 * background command: they load one row of send parameters, call a SURModel service method,
 * serialize the same input content, insert it into a template from SurSettings and pass the result
 * to ValidateAndSendAnswer. The two registry tasks build a foreground handler that fetches the
 * list 100 items at a time, ordered by ID, and turns each Atom entry into a DataTable row.
 * SurRegulationsCheck runs a stored procedure and sends one answer per returned row, choosing the
 * template by the row's mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.MacroSystem;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.EOD.SUR;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Utils;
using Allabex.Webservice.Lib.Client;

namespace Allabex.Svod.DomainPresenters.Tasks {
    /// <summary>
    /// Holds only static task methods, so every value a task needs lives in its locals or in the
    /// lambdas it builds.
    /// </summary>
    public static class RPNSURTasks {
        /// <summary>
        /// Runs inside the presenter's background command; any exception thrown in the lambda is
        /// reported through the OnFailed handler with the send-error caption.
        /// </summary>
        [Task("Svod.RPNSUR.ExecuteStep2", Description = "Отправка обновленного предварительного решения по ПИ", RequireParameters = true, RequireWidget = true)]
        public static void ExecuteStep2(ISimplePresenter presenter, int link) {
            presenter.BeginBackgroundCommand("Отправка обновленного предварительного решения по ПИ", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) => {
                result = null;

                // The send parameters are selected by the task's link together with the entity ID
                // of the presenter's model.
                var sendParams = LoadDataModel2.GetRPNSurSendParams(bghandler, link, presenter.SimpleModel.EntityID.Value, new LoadDataContext2(presenter.DataSource, false));

                // Only the first row is used; an empty table makes Rows[0] throw, which ends the
                // command.
                var currentRPNSUR = sendParams.Rows[0];

                // Each column goes through ToString, so a DBNull value is sent as an empty string
                // rather than null.
                var putRPNPreliminaryDecisionInput = new PutRPNPreliminaryDecisionInputObject {
                    MessageID = currentRPNSUR["MessageID"].ToString(),
                    TKMVContent = new PutRPNPreliminaryDecisionInputData {
                        ChainMessageID = currentRPNSUR["ChainMessageID"].ToString(),
                        PreliminaryInformationID = currentRPNSUR["PreliminaryInformationID"].ToString(),
                        PreliminaryResult = currentRPNSUR["PreliminaryResult"].ToString(),
                        PreliminaryResultID = currentRPNSUR["PreliminaryResultID"].ToString()
                    }
                };

                // SurSettings must be initialized from the same data source before its templates
                // are read below.
                var surModel = SimpleModelProvider.ResolveModel<SURModel>(presenter.DataSource);
                var surSettings = new SurSettings();
                surSettings.Initialize(presenter.DataSource);

                // The remote call is made before the answer text is built; its MessageID fills the
                // template and its Link is passed on to ValidateAndSendAnswer.
                PutRPNPreliminaryDecisionOutputData response = surModel.PutRPNPreliminaryDecision(putRPNPreliminaryDecisionInput);

                string xmlString;

                // No namespaces are added to this collection; any xsd and xsi declarations that
                // appear in the output are removed by the Replace calls below.
                var ns = new XmlSerializerNamespaces();

                var sb = new StringBuilder();
                TextWriter writer = new StringWriter(sb);
                var xs = new XmlSerializer(typeof(PutRPNPreliminaryDecisionInputData));

                // Only TKMVContent is serialized; the outer MessageID stays out of the fragment
                // and reaches the message only through the template.
                xs.Serialize(new SurXmlWriter("RPNSUR", writer), putRPNPreliminaryDecisionInput.TKMVContent, ns);

                xmlString = sb.ToString();

                // These Replace calls match exact text, so a declaration written with other
                // spacing, quoting or encoding would stay in the fragment that goes into the
                // template.
                xmlString = xmlString.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
                xmlString = xmlString.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty);
                xmlString = xmlString.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);

                // Placeholders are filled in order: the response MessageID first, then the XML
                // fragment. For example, a response MessageID of "abc" turns every
                // [INSERT_MESSAGE_ID] in the template into "abc".
                var answerMessage = surSettings.Step2Template.Replace("[INSERT_MESSAGE_ID]", response.MessageID);
                answerMessage = answerMessage.Replace("[INSERT_CONTENT]", xmlString);

                // The same message text goes in twice, as plain XML and as Base64 in
                // SURModel.Encoding; FunctionName is the lower-cased method name
                // "putrpnpreliminarydecision", and NewID is a fresh lower-cased GUID for each
                // send.
                surModel.ValidateAndSendAnswer(surSettings, new RequestInfo {
                    DecryptedXml = answerMessage,
                    Base64Xml = StringHelper.ConvertToBase64String(answerMessage, SURModel.Encoding),
                    FunctionName = "PutRPNPreliminaryDecision".ToLowerInvariant(),
                    MessageID = String.Empty,
                    NewID = Guid.NewGuid().ToString().ToLowerInvariant()
                }, answerMessage, response.Link, "PutRPNPreliminaryDecision");

                // The command yields no result object; returning true tells the background handler
                // the work finished.
                return true;
            }).OnCompleted((s, e) => {
            }).OnFailed((s, e) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при отправке обновленного решения по ПИ", e)), null);
        }
        /// <summary>
        /// Follows the same flow as ExecuteStep2 with the sanitary control fields and
        /// PutRPNSanitaryControlResult, and it also fills Step2Template from SurSettings.
        /// </summary>
        [Task("Svod.RPNSUR.ExecuteStep5", Description = "Направление на СКК", RequireParameters = true, RequireWidget = true)]
        public static void ExecuteStep5(ISimplePresenter presenter, int link) {
            presenter.BeginBackgroundCommand("Направление на СКК", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) => {
                result = null;

                // Uses the same send-parameter query as step 2, so the row must also carry the
                // incident and sanitary check columns read below.
                var sendParams = LoadDataModel2.GetRPNSurSendParams(bghandler, link, presenter.SimpleModel.EntityID.Value, new LoadDataContext2(presenter.DataSource, false));

                var currentRPNSUR = sendParams.Rows[0];

                var putRPNPreliminaryDecisionInput = new PutRPNSanitaryControlResultInputObject {
                    MessageID = currentRPNSUR["MessageID"].ToString(),
                    TKMVContent = new PutRPNSanitaryControlResultInputData {
                        ChainMessageID = currentRPNSUR["ChainMessageID"].ToString(),
                        IncidentID = currentRPNSUR["IncidentID"].ToString(),
                        RPNSpecialistFullName = currentRPNSUR["RPNSpecialistFullName"].ToString(),
                        SanitaryCheckResult = currentRPNSUR["SanitaryCheckResult"].ToString(),
                        SanitaryCheckResultDateTime = currentRPNSUR["SanitaryCheckResultDateTime"].ToString(),
                    }
                };

                // The model and settings are resolved for each run; nothing is cached between task
                // calls.
                var surModel = SimpleModelProvider.ResolveModel<SURModel>(presenter.DataSource);
                var surSettings = new SurSettings();
                surSettings.Initialize(presenter.DataSource);

                // The response supplies the MessageID for the template and the Link for
                // ValidateAndSendAnswer, the same as in step 2.
                PutRPNSanitaryControlResultOutputData response = surModel.PutRPNSanitaryControlResult(putRPNPreliminaryDecisionInput);

                string xmlString;

                var ns = new XmlSerializerNamespaces();

                var sb = new StringBuilder();
                TextWriter writer = new StringWriter(sb);
                var xs = new XmlSerializer(typeof(PutRPNSanitaryControlResultInputData));

                // Only the inner content object is serialized, through SurXmlWriter with "RPNSUR".
                xs.Serialize(new SurXmlWriter("RPNSUR", writer), putRPNPreliminaryDecisionInput.TKMVContent, ns);

                xmlString = sb.ToString();

                // The same exact-text removal of namespace attributes and the XML declaration as
                // in step 2.
                xmlString = xmlString.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
                xmlString = xmlString.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty);
                xmlString = xmlString.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);

                var answerMessage = surSettings.Step2Template.Replace("[INSERT_MESSAGE_ID]", response.MessageID);
                answerMessage = answerMessage.Replace("[INSERT_CONTENT]", xmlString);

                // FunctionName becomes "putrpnsanitarycontrolresult"; the message is again sent
                // both as plain text and as Base64.
                surModel.ValidateAndSendAnswer(surSettings, new RequestInfo {
                    DecryptedXml = answerMessage,
                    Base64Xml = StringHelper.ConvertToBase64String(answerMessage, SURModel.Encoding),
                    FunctionName = "PutRPNSanitaryControlResult".ToLowerInvariant(),
                    MessageID = String.Empty,
                    NewID = Guid.NewGuid().ToString()
                }, answerMessage, response.Link, "PutRPNSanitaryControlResult");

                return true;
            }).OnCompleted((s, e) => {
            }).OnFailed((s, e) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при направлении на СКК", e)), null);
        }
        /// <summary>
        /// Opens the "SUR_DOCUMENT_ROUTE" dictionary presenter in a modal frame titled with a route
        /// caption, limited to the one link and the "code" value taken from the task parameters,
        /// and shown as HTML.
        /// </summary>
        [Task("Svod.ShowSURDocumentLinks", Description = "Открытие маршрута документа", RequireParameters = true)]
        public static void ShowSURDocumentLinks(ISimplePresenter presenter, SvodTaskDescription tasks, int link) {
            presenter.ResolveSimplePresenter<BaseDictionaryPresenter>(
                "SUR_DOCUMENT_ROUTE",
                new BaseDictionaryIdentifier {
                    ObjectLinks = new List<int> { link },
                    ObjectCodes = new List<string> { tasks.GetParams()["code"] },
                    ShowAsHtml = true
                }, new FrameContext(FrameType.Modal) {
                    FrameInfo = new FrameInfo {
                        Text = "Маршрут"
                    }
                }).BeginOpen(null);
        }
        /// <summary>
        /// Imports registry items newer than the last stored ID, saving each page as soon as it has
        /// been parsed. Example: 250 new items arrive as pages of 100, 100 and 50; the third page
        /// has fewer than 100 rows, so the loop ends after three requests.
        /// </summary>
        [Task("Svod.LoadReestrFromEES", RequireParameters = true)]
        public static void LoadReestrFromEES(DataSource dataSource) {
            var bghandler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                // The starting ID comes from already saved data; an empty value means no filter,
                // so the import starts from the beginning of the list.
                var lastReestrId = SURModel.GetReestrId(bgHandler, dataSource);

                DataTable data;

                do {
                    // A new table for each page means columns are rebuilt from that page's entries
                    // only.
                    data = new DataTable();

                    string url = "https://portal.eaeunion.org/sites/odata/_api/web/lists/getByTitle('Единый%20реестр%20свидетельств%20о%20государственной%20регистрации')/Items?$orderby=ID asc";

                    // Example: with lastReestrId "500" the query gains "&$filter=ID gt 500", and
                    // the ascending order makes the next page start right after item 500.
                    if (!string.IsNullOrEmpty(lastReestrId)) {
                        url += ("&$filter=ID gt " + lastReestrId);
                    }

                    //определить прокси
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    // A new cookie container for each request, so no cookies carry over from one
                    // page to the next.
                    var cookies = new CookieContainer();

                    request.CookieContainer = cookies;

                    request.Method = "GET";
                    // The proxy comes from ServiceHelper with no connection parameters; the
                    // timeout of 3600000 ms is one hour.
                    request.Proxy = ServiceHelper.DefineProxy((Allabex.WCF.Common.ConnectionParams)null);
                    request.Timeout = 3600000;

                    string resultStr;

                    try {
                        //запрос
                        using (var response = NetUtils.GetResponse(request, true)) {
                            using (var stream = NetUtils.GetResponseStream(response, true)) {
                                using (var reader = new StreamReader(stream, Encoding.UTF8)) {
                                    resultStr = reader.ReadToEnd();
                                }
                            }
                        }
                    } catch (Exception ex) {
                        // A failed request is logged and rethrown, so the import stops and the
                        // error is reported.
                        ErrorHelper.LogError(ex.Message, ex);
                        resultStr = null;
                        throw;
                    }

                    // An empty body skips parsing and saving; the table then has 0 rows, which
                    // also ends the loop.
                    if (!String.IsNullOrEmpty(resultStr)) {
                        DataRow newRow = null;
                        string elementName = null;
                        // Streams the Atom feed: an "entry" element starts a new row, and any
                        // element inside it becomes a string column named by its qualified name,
                        // such as "d:ID". Columns are added to the table schema, so an entry that
                        // lacks a field a previous entry had gets DBNull there.
                        using (var reader = XmlReader.Create(new StringReader(resultStr))) {
                            while (reader.Read()) {
                                switch (reader.NodeType) {
                                case XmlNodeType.Element:
                                    // The name test ignores case, so "Entry" and "entry" both
                                    // start a row.
                                    if (string.Equals("entry", reader.Name, StringComparison.InvariantCultureIgnoreCase)) {
                                        newRow = data.NewRow();
                                    } else if (newRow != null) {
                                        // Remembers the most recently opened element, so text is
                                        // stored under the innermost element that was opened
                                        // before it.
                                        elementName = reader.Name;
                                        DataSetUtils.AddColumn(newRow.Table, elementName, typeof(string));
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (string.Equals("entry", reader.Name, StringComparison.InvariantCultureIgnoreCase) && newRow != null) {
                                        // The row joins the table only when its entry closes;
                                        // resetting newRow makes elements and text outside entries
                                        // be ignored.
                                        data.Rows.Add(newRow);
                                        newRow.EndEdit();
                                        newRow = null;
                                    }
                                    break;
                                case XmlNodeType.Text:
                                    if (newRow != null && !string.IsNullOrEmpty(elementName)) {
                                        // Only the first text node after an element is stored;
                                        // clearing elementName stops later text from overwriting
                                        // it until the next element opens.
                                        newRow[elementName] = reader.Value;
                                        elementName = null;
                                    }
                                    break;
                                }
                            }
                        }

                        if (data.Rows.Count > 0) {
                            // The last row's "d:ID" becomes the lower bound for the next page;
                            // this needs the ascending ID order set in the query, and a page with
                            // no such column makes the lookup throw.
                            lastReestrId = data.Rows[data.Rows.Count - 1]["d:ID"].ToString();
                        }

                        // Saving each page separately means pages already stored stay saved if a
                        // later request or parse fails.
                        SURModel.SaveReestr(bgHandler, dataSource, data);
                    }
                } while (data.Rows.Count == 100);

                result = null;

                return true;
            }, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Foreground).OnCompleted((s, e) => {
            }).OnFailed((s, e) => {
                // Failures are shown with the exception's own message as the caption.
                DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
            }).Build(new ViewContext { BGHandlerType = BGHandlerTypes.Foreground }, new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            // If the handler is not ready, the method returns without running the import.
            if (bghandler.IsReady) {
                bghandler.ExecuteOperation("Импорт реестра...");
            }
        }
        /// <summary>
        /// Pages through the items whose Modified value is later than the date in the
        /// RPN_SUR_REESTR_DATE option, parsing each page in the same way as LoadReestrFromEES.
        /// </summary>
        [Task("Svod.UpdateReestrFromEES", RequireParameters = true)]
        public static void UpdateReestrFromEES(DataSource dataSource) {
            var bghandler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                DataTable data = new DataTable();

                // The option is read through the calculated-options query; only the DATE column of
                // its first row is used.
                var reestrParams = LoadDataModel2.GetCalculatedOptionsValues(bgHandler, new List<string> { "RPN_SUR_REESTR_DATE" }, new LoadDataContext2(dataSource, false));

                DateTime? refreshDate = null;

                if (reestrParams.Rows.Count > 0) {
                    refreshDate = Convert.ToDateTime(reestrParams.Rows[0]["DATE"]);
                }

                // Without the date the task logs the missing setting and returns true, so it
                // finishes normally without sending any request.
                if (!refreshDate.HasValue) {
                    ErrorHelper.LogError("Не заполнена настройка 'Дата обновления реестра свидетельств о гос. регистрации'");
                    result = null;
                    return true;
                }

                // Unlike the full import, paging starts with no ID bound, so the first page is the
                // first 100 modified items by ID.
                string lastReestrId = null;

                do {
                    data = new DataTable();

                    // Only the day part of the option is used, with the time fixed at midnight
                    // UTC, so items modified at any time on that day also match.
                    string url = $@"https://portal.eaeunion.org/sites/odata/_api/web/lists/getByTitle('Единый%20реестр%20свидетельств%20о%20государственной%20регистрации')/Items?$orderby=ID asc&$filter=Modified gt datetime'{refreshDate.Value.ToString("yyyy-MM-dd")}T00:00:00Z'";

                    if (!string.IsNullOrEmpty(lastReestrId)) {
                        // The ID bound is joined to the same $filter expression with "and", for
                        // example "... and ID gt 500" after a page that ended at item 500.
                        url += $" and ID gt {lastReestrId}";
                    }

                    //определить прокси
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    var cookies = new CookieContainer();

                    request.CookieContainer = cookies;

                    request.Method = "GET";
                    request.Proxy = ServiceHelper.DefineProxy((Allabex.WCF.Common.ConnectionParams)null);
                    request.Timeout = 3600000;

                    string resultStr;

                    try {
                        //запрос
                        using (var response = NetUtils.GetResponse(request, true)) {
                            using (var stream = NetUtils.GetResponseStream(response, true)) {
                                using (var reader = new StreamReader(stream, Encoding.UTF8)) {
                                    resultStr = reader.ReadToEnd();
                                }
                            }
                        }
                    } catch (Exception ex) {
                        // A failed request is logged and rethrown, so the update stops and
                        // OnFailed reports the error.
                        ErrorHelper.LogError(ex.Message, ex);
                        resultStr = null;
                        throw;
                    }

                    if (!String.IsNullOrEmpty(resultStr)) {
                        DataRow newRow = null;
                        string elementName = null;
                        using (var reader = XmlReader.Create(new StringReader(resultStr))) {
                            while (reader.Read()) {
                                switch (reader.NodeType) {
                                case XmlNodeType.Element:
                                    if (string.Equals("entry", reader.Name, StringComparison.InvariantCultureIgnoreCase)) {
                                        newRow = data.NewRow();
                                    } else if (newRow != null) {
                                        elementName = reader.Name;
                                        DataSetUtils.AddColumn(newRow.Table, elementName, typeof(string));
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (string.Equals("entry", reader.Name, StringComparison.InvariantCultureIgnoreCase) && newRow != null) {
                                        data.Rows.Add(newRow);
                                        newRow.EndEdit();
                                        newRow = null;
                                    }
                                    break;
                                case XmlNodeType.Text:
                                    if (newRow != null && !string.IsNullOrEmpty(elementName)) {
                                        newRow[elementName] = reader.Value;
                                        elementName = null;
                                    }
                                    break;
                                }
                            }
                        }

                        // The last parsed ID drives the next page; if the page had no rows the
                        // loop ends anyway because the count is not 100.
                        if (data.Rows.Count > 0) {
                            lastReestrId = data.Rows[data.Rows.Count - 1]["d:ID"].ToString();
                        }
                    }
                } while (data.Rows.Count == 100);

                result = null;

                return true;
            }, Guid.NewGuid()).BGHandlerType(BGHandlerTypes.Foreground).OnCompleted((s, e) => {
            }).OnFailed((s, e) => {
                DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
            }).Build(new ViewContext { BGHandlerType = BGHandlerTypes.Foreground }, new BackgroundHandlerKey(Guid.NewGuid().ToString()));

            // Like the import, it runs only when the built handler is ready.
            if (bghandler.IsReady) {
                bghandler.ExecuteOperation("Импорт реестра...");
            }
        }

        /// <summary>
        /// Проверка РДИ на соответствие техническим регламентам
        /// </summary>
        [Task("SurRegulationsCheck", Description = "Проверка РДИ на соответствие техническим регламентам", RequireParameters = true)]
        public static void SurRegulationsCheck(MacroSequence macro, DataSource dataSource) {
            // The regulation link comes from the macro's X_LINK argument and is formatted straight
            // into the procedure call text.
            int regulationLink = macro.TryGetIntArgument("X_LINK");

            // The stored procedure returns the queue of answers to send, one row each, as its
            // first table.
            var result = LoadDataModel2.ExecuteQuery(null, string.Format("execute dbo.ro_sur_regulations_check_all @ilink_regulations={0}", regulationLink),
                                string.Format("execute dbo.ro_sur_regulations_check_all @ilink_regulations={0}", regulationLink),
                                new LoadDataContext2(dataSource, false));

            // A null result, no tables or an empty first table means nothing is sent.
            if ((result != null) && (result.Tables.Count > 0)) {
                DataTable queue = result.Tables[0];

                if (queue.Rows.Count > 0) {
                    // The model and settings are resolved once and used for every row in the
                    // queue.
                    var surModel = SimpleModelProvider.ResolveModel<SURModel>(dataSource);

                    var surSettings = new SurSettings();
                    surSettings.Initialize(surModel.DataSource);

                    // These three values sit outside the loop, so a single RequestInfo and its
                    // NewID serve every row. A row whose mode is neither 1 nor 3 keeps the
                    // previous row's message, link and request fields, or an empty message and -1
                    // for the first row, and is still passed to ValidateAndSendAnswer.
                    string answerMessage = string.Empty;
                    int responseLink = -1;

                    var request = new RequestInfo {
                        NewID = Guid.NewGuid().ToString().ToLowerInvariant(),
                    };

                    foreach (DataRow row in queue.Rows) {
                        // Convert.ToInt32 throws on a DBNull mode, which stops processing the
                        // remaining rows.
                        int mode = Convert.ToInt32(row["mode"]);

                        // Mode 1 builds the "putftsvedinformation" answer with
                        // Step1AnswerTemplate; the MessageID, ChainMessageID and
                        // PreliminaryResultID are lower-cased here.
                        if (mode == 1) {
                            var putInformationOutput = new PutFTSVEDInformationOutputData {
                                ResponseLink = Convert.ToInt32(row["link"]),
                                RequestLink = Convert.ToInt32(row["link_request"]),
                                MessageID = row["MessageID"].ToString().ToLowerInvariant(),
                                TKMVContent = new PutFTSVEDInformationOutputDataInner {
                                    ChainMessageID = row["ChainMessageID"].ToString().ToLowerInvariant(),
                                    PreliminaryResult = row["PreliminaryResult"].ToString(),
                                    PreliminaryResultID = row["PreliminaryResultID"].ToString().ToLowerInvariant()
                                }
                            };

                            // The request's MessageID and FunctionName are overwritten on the
                            // shared object for this row.
                            request.MessageID = putInformationOutput.MessageID;
                            request.FunctionName = "putftsvedinformation";

                            var sb = new StringBuilder();
                            TextWriter writer = new StringWriter(sb);
                            var xs = new XmlSerializer(typeof(PutFTSVEDInformationOutputDataInner));

                            xs.Serialize(new SurXmlWriter("RPNSUR", writer), putInformationOutput.TKMVContent, new XmlSerializerNamespaces());

                            // The fragment has the same namespace attributes and XML declaration
                            // removed before it fills [INSERT_CONTENT]; the MessageID placeholder
                            // gets the lower-cased ID.
                            answerMessage = surSettings.Step1AnswerTemplate.Replace("[INSERT_MESSAGE_ID]", putInformationOutput.MessageID.ToLowerInvariant())
                                                                .Replace("[INSERT_CONTENT]", sb.ToString()
                                                                    .Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty)
                                                                    .Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty)
                                                                    .Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty));

                            responseLink = putInformationOutput.ResponseLink;
                        } else if (mode == 3) {
                            // Mode 3 builds the "putftsfactinformation" answer with
                            // Step3AnswerTemplate; here the row values keep their case, and only
                            // the template's MessageID is lower-cased when it is inserted.
                            var putInformationOutput = new PutFTSFactInformationOutputData {
                                ResponseLink = Convert.ToInt32(row["link"]),
                                RequestLink = Convert.ToInt32(row["link_request"]),
                                MessageID = row["MessageID"].ToString(),
                                TKMVContent = new PutFTSFactInformationOutputDataInner {
                                    ChainMessageID = row["ChainMessageID"].ToString(),
                                    PreliminaryResultID = row["PreliminaryResultID"].ToString(),
                                    PreliminaryResult = row["PreliminaryResult"].ToString()
                                }
                            };

                            request.MessageID = putInformationOutput.MessageID;
                            request.FunctionName = "putftsfactinformation";

                            var sb = new StringBuilder();
                            TextWriter writer = new StringWriter(sb);
                            var xs = new XmlSerializer(typeof(PutFTSFactInformationOutputDataInner));

                            xs.Serialize(new SurXmlWriter("RPNSUR", writer), putInformationOutput.TKMVContent, new XmlSerializerNamespaces());

                            answerMessage = surSettings.Step3AnswerTemplate.Replace("[INSERT_MESSAGE_ID]", putInformationOutput.MessageID.ToLowerInvariant())
                                                                .Replace("[INSERT_CONTENT]", sb.ToString()
                                                                    .Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty)
                                                                    .Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", string.Empty)
                                                                    .Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty));

                            // The row's own link is the response link passed to the send call for
                            // this answer.
                            responseLink = putInformationOutput.ResponseLink;
                        }

                        // One send for each queue row, every one tagged with "Response" as its
                        // last argument.
                        surModel.ValidateAndSendAnswer(surSettings, request, answerMessage, responseLink, "Response");
                    }
                }
            }
        }
    }
}
