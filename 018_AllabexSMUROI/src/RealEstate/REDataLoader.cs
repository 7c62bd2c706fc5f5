/*
 * Looks up real-estate objects on the Rosreestr online request portal and turns the result pages
 * into one flat DataTable. Load checks the search settings, fills in default settings and then
 * runs GetData. GetData downloads the search page, finds the search form's action, posts the
 * search fields, collects detail-page links from every result page, downloads each detail page
 * into a small name/value DataSet, and maps the known names onto fixed outcome columns while it
 * records the unknown ones. Downloads run one at a time with a pause between them, while page
 * parsing and row filling run on AsyncItemAction workers. StateChanged reports progress on the
 * caller's thread, and CorrectSettings and redirect handling overwrite the instance's properties,
 * so those changes carry over to later Load calls.
 */
namespace Allabex.SMU.ROI.RealEstate {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Xml.XPath;
	using HtmlAgilityPack;
	using Core.Collections;
	using Core.Data;
	using Core.Logging;
	using Core.Multithreading;
	using SMU.DomainModels.Web;
	using SMU.DomainObjects.Web.Utils;
	using SMU.ROI.Utils;
	using SMU.ROI.Utils.XsltContextEx;
	using SMU.Utils;
	using SMU.Utils.Extensions;
	using SMU.Utils.Utils;
	/// <summary>Объект для загрузки данных Росреестра.</summary>
	public sealed class REDataLoader {
		/// <summary>
		/// Used by CorrectSettings when SearchPageUrl is null or empty.
		/// </summary>
		public const string DEFAULT_SEARCH_PAGE_URL = "https://rosreestr.ru/wps/portal/p/cc_ib_portal_services/online_request";
		/// <summary>
		/// Reads the onclick text of the next-page cell: for "window.location.href='/p?page=2'"
		/// group 1 is "/p?page=2".
		/// </summary>
		private static readonly Regex RegexWindowLocationHref = new Regex("^window.location.href='(\\S+)'$", RegexOptions.Compiled);
		/// <summary>
		/// Parses the paging status text into found count, first shown and last shown index:
		/// "Найдено объектов: 45 | Показаны с 1 по 20" gives 45, 1 and 20.
		/// </summary>
		private static readonly Regex RegexCountFoundObjects = new Regex("Найдено объектов: (\\d+) \\| Показаны с (\\d+) по (\\d+)", RegexOptions.Compiled);
		/// <summary>
		/// Matches every character that is neither a digit nor a colon, so replacing with empty
		/// turns "77 : 01:0001" into "77:01:0001".
		/// </summary>
		private static readonly Regex RegexLandNum = new Regex("[^\\d\\:]", RegexOptions.Compiled);
		/// <summary>
		/// Removes zeros that are followed by a digit, either at the start of the string or after a
		/// dot: "0042" becomes "42", "00" becomes "0" and a lone "0" is kept.
		/// </summary>
		private static readonly Regex RegexLeadingZeros = new Regex("(?<=^|\\.)0+(?=\\d)", RegexOptions.Compiled);
		/// <summary>
		/// Public delegate field, raised through FireStateChanged with a load state and a
		/// percentage; it is only raised on the thread that runs Load, never from the worker
		/// callbacks.
		/// </summary>
		public EventHandler<REDataLoaderEventArgs> StateChanged;
		/// <summary>
		/// Passed to every web client; when null, CorrectSettings replaces it with a WebProxy that
		/// uses the default network credentials.
		/// </summary>
		public IWebProxy Proxy {
			get;
			set;
		}
		/// <summary>
		/// GetData rewrites this after a redirect, keeping the path and query but taking the
		/// redirect target's scheme, host and port, so later loads go straight to the new host.
		/// </summary>
		public string SearchPageUrl {
			get;
			set;
		}
		/// <summary>
		/// Copied into every KSWebClient this loader creates, as is IgnoreCertificateErrors below.
		/// </summary>
		public bool UseUnsafeHeaderParsing {
			get;
			set;
		}
		public bool IgnoreCertificateErrors {
			get;
			set;
		}
		/// <summary>
		/// Milliseconds slept after each result-page and detail-page download. CorrectSettings
		/// turns 0 into 1000, so only a negative value turns the pause off, because Sleep skips
		/// non-positive values.
		/// </summary>
		public int PauseBetweenRequests {
			get;
			set;
		}
		/// <summary>
		/// Runs once per Load, after the settings check, and changes the public properties in
		/// place, so the defaults stay set for later calls.
		/// </summary>
		private void CorrectSettings() {
			if(Proxy == null) {
				Proxy = new WebProxy {
					Credentials = CredentialCache.DefaultNetworkCredentials
				};
			}
			if(string.IsNullOrEmpty(SearchPageUrl)) {
				SearchPageUrl = DEFAULT_SEARCH_PAGE_URL;
			}
			if(PauseBetweenRequests == 0) {
				PauseBetweenRequests = 1000;
			}
		}
		private void FireStateChanged(RELoadState state, float percent) {
			// Copies the public delegate field to a local, so a handler removed between the null
			// check and the call cannot cause a null invocation.
			var eventHandler = this.StateChanged;
			if(eventHandler != null) {
				var e = new REDataLoaderEventArgs(state, percent);
				eventHandler(this, e);
			}
		}
		/// <summary>
		/// Puts a user message into result.Message and returns false when the chosen search type
		/// has nothing to search by. Address needs at least one of eight address fields and Rights
		/// at least one of three fields; any other search type passes unchecked.
		/// </summary>
		private static bool CheckSearchSettings(REDataResult result, RESearchSettings settings) {
			switch(settings.SearchType) {
				case RESearchType.CadastrNum:
					if(!CheckNumbersList(settings.CadastrNumbers)) {
						result.Message = "Нет кадастрового номера для поиска";
						return false;
					}
					break;
				case RESearchType.ObjNum:
					if(!CheckNumbersList(settings.ObjectNumbers)) {
						result.Message = "Нет условного номера для поиска";
						return false;
					}
					break;
				case RESearchType.OldNum:
					if(!CheckNumbersList(settings.OldNumbers)) {
						result.Message = "Нет устаревшего номера для поиска";
						return false;
					}
					break;
				case RESearchType.Address:
					if(string.IsNullOrEmpty(settings.SubjectOkato) && string.IsNullOrEmpty(settings.RayonOkato) && string.IsNullOrEmpty(settings.NPunktType) && string.IsNullOrEmpty(settings.NPunktOkato) && string.IsNullOrEmpty(settings.StreetType) && string.IsNullOrEmpty(settings.Street) && string.IsNullOrEmpty(settings.House) && string.IsNullOrEmpty(settings.Apartment)) {
						result.Message = "Не указан адрес для поиска";
						return false;
					}
					break;
				case RESearchType.Rights:
					if(string.IsNullOrEmpty(settings.RSubjectOkato) && string.IsNullOrEmpty(settings.RightReg) && string.IsNullOrEmpty(settings.EncumbranceReg)) {
						result.Message = "Не указаны параметры происка по правам/ограничениям";
						return false;
					}
					break;
			}
			return true;
		}
		/// <summary>
		/// True only when the list exists and holds at least one non-empty entry; a list of only
		/// empty strings counts as missing.
		/// </summary>
		private static bool CheckNumbersList(ICollection<string> list) {
			return list != null 
				&& list.Count != 0 
				&& list.Any(s => !string.IsNullOrEmpty(s)); ;
		}
		/// <summary>
		/// Creates the outcome DataSet before validation, so even a rejected search returns a
		/// result with an empty table plus a message. Completed is also fired when GetData stops
		/// early with a message, but any exception from GetData, such as a missing search form,
		/// leaves Load after Start without Completed.
		/// </summary>
		public REDataResult Load(DataSource dataSource, IBackgroundHandler bghandler, RESearchSettings searchSettings) {
			var dataResult = new REDataResult {
				Data = CreateOutcomeDataSet()
			};
			if(!CheckSearchSettings(dataResult, searchSettings)) {
				return dataResult;
			}
			// Defaults are applied only after validation, so a rejected search leaves the
			// properties unchanged.
			CorrectSettings();
			FireStateChanged(RELoadState.Start, 0f);
			GetData(dataSource, bghandler, dataResult, searchSettings);
			Logging(dataResult);
			// Filtering runs after logging, so the logged unknown fields also cover objects that
			// the type filter then drops.
			FilterData(dataResult, searchSettings);
			FireStateChanged(RELoadState.Completed, 100f);
			return dataResult;
		}
		/// <summary>
		/// Writes a single Info entry built from the result's Log messages and unknown fields;
		/// nothing is logged when both are empty.
		/// </summary>
		private static void Logging(REDataResult result) {
			if(result.Log.Count == 0 && result.UnknownFields.Count == 0)
				return;
			var sb = new StringBuilder();
			sb.AppendLine("Справочная информация по объектам недвижимости в режиме online");
			if(result.Log.Count != 0) {
				sb.AppendLine("Сообщения:");
				foreach(RELog log in result.Log) {
					sb.AppendLine(log.ToString());
				}
			}
			if(result.UnknownFields.Count != 0) {
				sb.AppendLine("Найдены новые значения:");
				foreach(REUnknownField unknownField in result.UnknownFields) {
					sb.AppendFormat("Тип: \"{0}\"{1}Значения: ", unknownField.Name, Environment.NewLine);
					// Lists the distinct values of one unknown field joined by ", ", then ends
					// with a blank line to separate fields.
					sb.AppendFormat("{0}{1}{1}", string.Join(", ", unknownField.Values.ToArray()), Environment.NewLine);
				}
			}
			Loggers.Main.Info(sb.ToString());
		}
		/// <summary>
		/// Turns the requested REObjectType flags into type_obj codes and swaps the outcome table
		/// for a filtered copy. Duplicate codes, such as 3 from both Buildings and Flats, are
		/// harmless inside the IN list.
		/// </summary>
		private static void FilterData(REDataResult dataResult, RESearchSettings searchSettings) {
			if(dataResult.Data == null || dataResult.Data.Tables[0].Rows.Count == 0)
				return;
			var objTypes = new List<int>();
			// Each flag set in ObjectType adds its codes; when no flag is set, objTypes stays
			// empty and FilterData keeps every row.
			foreach(REObjectType flags in searchSettings.ObjectType.GetFlags<REObjectType>()) {
				switch(flags) {
					case REObjectType.Lands:
						objTypes.Add(0);
						break;
					case REObjectType.Buildings:
						objTypes.AddRange(new[] { 1, 3 });
						break;
					case REObjectType.Flats:
						objTypes.AddRange(new[] { 2, 3 });
						break;
					case REObjectType.OKS:
						objTypes.Add(3);
						break;
				}
			}
			string rowFilter = string.Empty;
			if(objTypes.Count != 0) {
				// For Buildings alone this builds "type_obj in (1,3) and (isnull(oks_type_name, '') like ''
				// or ... like 'Здание' or ... like 'Сооружение')": an object without an OKS type counts as ''.
				// InvariantCulture keeps the digits independent of locale. With no flags the
				// filter stays empty and every row is kept.
				rowFilter = string.Format("type_obj in ({0})", objTypes.Select(i => i.ToString(CultureInfo.InvariantCulture)).Join(","));
				var oksTypList = new List<string>();
				// The OKS name condition also applies to rows of the other requested types, so
				// with Lands plus Buildings a land row passes only because its null oks_type_name
				// is read as ''. OKS alone gives code 3 with no name condition.
				if(objTypes.Contains(1) && objTypes.Contains(3)) {
					oksTypList.AddRange(new[] { string.Empty, "Здание", "Сооружение" });
				}
				if(objTypes.Contains(2) && objTypes.Contains(3)) {
					oksTypList.AddRange(new[] { "Жилое помещение%", "Нежилое помещение%" });
				}
				// Patterns ending in % match by prefix, so any oks_type_name that starts with
				// "Жилое помещение" passes. Requesting Buildings and Flats together ORs all five
				// patterns.
				if(oksTypList.Count != 0) {
					rowFilter += string.Format(" and ({0})", oksTypList.Select(s => string.Format("isnull(oks_type_name, '') like '{0}'", s)).Join(" or "));
				}
			}
			// ToTable copies only the rows that pass the filter; the original table is then
			// removed, so Tables[0] is the filtered copy for the caller.
			var dv = new DataView(dataResult.Data.Tables[0]) {
				RowFilter = rowFilter
			};
			dataResult.Data.Tables.Clear();
			dataResult.Data.Tables.Add(dv.ToTable());
		}
		/// <summary>
		/// Gives each client the loader's proxy and header and certificate settings; the caller
		/// disposes it.
		/// </summary>
		private KSWebClient CreateWebClient(DataSource dataSource, IBackgroundHandler bghandler, IWebProxy webProxy) {
			var webClientEx = new KSWebClient(dataSource, bghandler) {
				Proxy = webProxy,
				UseUnsafeHeaderParsing = UseUnsafeHeaderParsing,
				IgnoreCertificateErrors = IgnoreCertificateErrors
			};
			return webClientEx;
		}
		/// <summary>
		/// Relative paths in later requests resolve against the AbsoluteUri that GetHostUri returns
		/// for the given URI.
		/// </summary>
		private static void SetBaseAddress(KSWebClient webClient, Uri uri) {
			webClient.BaseAddress = uri.GetHostUri().AbsoluteUri;
		}
		private static string NotPageError(string baseAddress, string address) {
			return string.Format("Не удалось получить страницу {0}{1}. Проверте подключение к интернету, параметры прокси сервера, адрес страницы Росреестра", baseAddress, address);
		}
		/// <summary>
		/// Performs the whole network sequence on one web client, so its base address, which is
		/// updated from redirects and base elements, carries through every request. On an empty
		/// page it sets dataResult.Message and returns, leaving the table empty.
		/// </summary>
		private void GetData(DataSource dataSource, IBackgroundHandler bghandler, REDataResult dataResult, RESearchSettings searchSettings) {
			using(var webClient = CreateWebClient(dataSource, bghandler, Proxy)) {
				SetBaseAddress(webClient, new Uri(SearchPageUrl));
				// Requests only the path and query, resolved against the base address set just
				// above.
				string htmlString = webClient.DownloadString(new Uri(SearchPageUrl).PathAndQuery);
				if(string.IsNullOrEmpty(htmlString)) {
					dataResult.Message = NotPageError(webClient.BaseAddress, SearchPageUrl);
					return;
				}
				// After a redirect both the client's base address and SearchPageUrl move to the
				// redirect host, so the relative form action and detail links resolve there.
				if(webClient.Redirected) {
					SetBaseAddress(webClient, webClient.RedirectUri);
					var uriBuilder = new UriBuilder(SearchPageUrl);
					var redirUri = webClient.RedirectUri.GetHostUri();
					uriBuilder.Scheme = redirUri.Scheme;
					uriBuilder.Host = redirUri.Host;
					uriBuilder.Port = redirUri.Port;
					SearchPageUrl = uriBuilder.Uri.AbsoluteUri;
				}
				var htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(htmlString);
				// A base element in the page, when present, overrides the host-based address set
				// from the URL.
				SetBaseAddress(htmlDocument, webClient);
				// The form action is usually relative; ParsingActionLink throws when no matching
				// search form exists, which ends Load.
				string searchPageUrl = ParsingActionLink(htmlDocument);
				FireStateChanged(RELoadState.Search, 0);
				var searchSettingPairs = MakePostParams(searchSettings, webClient);
				// Posts the field dictionary built by MakePostParams to the form action; building
				// it may itself download the district's settlement-type list.
				htmlString = webClient.UploadStringPOST(searchPageUrl, searchSettingPairs);
				if(string.IsNullOrEmpty(htmlString)) {
					dataResult.Message = NotPageError(webClient.BaseAddress, searchPageUrl);
					return;
				}
				htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(htmlString);
				string infoMsg;
				// Reads the first result page and follows the next-page links, returning one
				// DataSet per detail link, or null with infoMsg set when the page lists no
				// objects.
				var fullInfoLinks = ParsingSearchResult(dataResult, webClient, htmlDocument, out infoMsg);
				// Drops the first result page before the longer detail-download phase.
				htmlDocument = null;
				FireStateChanged(RELoadState.DataLoading, 0);
				// With no links, the portal's own message, possibly null, becomes the result
				// message.
				if(fullInfoLinks == null || fullInfoLinks.Count == 0) {
					dataResult.Message = infoMsg;
					return;
				}
				// Fills the DataSets held as dictionary values in place, one detail page per link.
				ParsingFullInfo(webClient, fullInfoLinks);
				FireStateChanged(RELoadState.DataProcessing, 0);
				SynchronizedDictionary<string, SynchronizedDictionary<string, string>> unknownFields;
				// Adds one outcome row per link, including links whose detail page failed to
				// download, which keep only their preset source row.
				FillOutcomeTable(fullInfoLinks, dataResult.Data.Tables[0], out unknownFields);
				WriteLogUnknownFields(dataResult, unknownFields);
			}
		}
		/// <summary>
		/// Fixed schema of the outcome table. SetValue writes these column names, PostSetValue
		/// converts area units, and FilterData filters on type_obj and oks_type_name.
		/// </summary>
		private static DataSet CreateOutcomeDataSet() {
			var set = new DataSet();
			var table = new DataTable();
			table.Columns.Add("type_info", typeof(int));
			table.Columns.Add("stype_info", typeof(string));
			table.Columns.Add("type_obj", typeof(int));
			table.Columns.Add("type_obj_name", typeof(string));
			table.Columns.Add("oks_type_name", typeof(string));
			table.Columns.Add("cad_num_type", typeof(int));
			table.Columns.Add("scad_num_type", typeof(string));
			table.Columns.Add("cad_num", typeof(string));
			table.Columns.Add("cad_num_end", typeof(string));
			table.Columns.Add("cad_num_full", typeof(string));
			table.Columns.Add("status", typeof(string));
			table.Columns.Add("date_set", typeof(DateTime));
			table.Columns.Add("date_remov", typeof(DateTime));
			table.Columns.Add("land_kateg", typeof(string));
			table.Columns.Add("area", typeof(decimal));
			table.Columns.Add("okei", typeof(byte));
			table.Columns.Add("sokei", typeof(string));
			table.Columns.Add("price", typeof(decimal));
			table.Columns.Add("date_set_price", typeof(DateTime));
			table.Columns.Add("adr", typeof(string));
			table.Columns.Add("pravo", typeof(string));
			table.Columns.Add("floor", typeof(string));
			table.Columns.Add("date_update_info", typeof(DateTime));
			table.Columns.Add("razdel", typeof(string));
			set.Tables.Add(table);
			return set;
		}
		/// <summary>
		/// Zero or negative timeouts skip the sleep entirely.
		/// </summary>
		private static void Sleep(int millisecondsTimeout) {
			if(millisecondsTimeout > 0) {
				Thread.Sleep(millisecondsTimeout);
			}
		}
		/// <summary>
		/// Null or empty input gives an empty string. A fixed list of entities is replaced, with
		/// &amp;amp; handled after the others, so "&amp;amp;lt;" ends as "&amp;lt;" and not "&lt;";
		/// "A&amp;nbsp;&amp;amp;&lt;br&gt;B" becomes "A &amp; B" after whitespace normalization and
		/// trimming.
		/// </summary>
		private static string HtmlValueToText(string str) {
			if(string.IsNullOrEmpty(str))
				return string.Empty;
			var sb = new StringBuilder(str);
			sb.Replace("&lt;", "<")
				.Replace("&gt;", ">")
				.Replace("&nbsp;", " ")
				.Replace("&quot;", "\"")
				.Replace("&amp;", "&")
				.Replace("&rsquo", "'")
				.Replace("<br>", " ");
			return sb.ToString().NormalizeWhiteSpace().Trim();
		}
		/// <summary>
		/// Per-object holder: main stores name/value pairs from the detail page, prav stores rights
		/// and restrictions, obsolete_num stores old numbers. FillOutcomeRow reads only main.
		/// </summary>
		private static DataSet CreateRosreestrDataSet() {
			var set = new DataSet();
			var table = new DataTable("main");
			table.Columns.Add("name", typeof(string));
			table.Columns.Add("value", typeof(string));
			set.Tables.Add(table);
			table = new DataTable("prav");
			table.Columns.Add("pravo", typeof(string));
			table.Columns.Add("ogranichenie", typeof(string));
			set.Tables.Add(table);
			table = new DataTable("obsolete_num");
			table.Columns.Add("name", typeof(string));
			table.Columns.Add("num", typeof(string));
			set.Tables.Add(table);
			return set;
		}
		/// <summary>
		/// Создает параметры для отправки поискового запроса.
		/// </summary>
		private static Dictionary<string, string> MakePostParams(RESearchSettings settings, KSWebClient webClient) {
			// Each number list is cleaned and joined by GetPostSearchNums; lists for the search
			// types not chosen are still sent.
			string strSearchType = GetPostSearchType(settings.SearchType);
			string strCadNumbers = GetPostSearchNums(settings.CadastrNumbers);
			string strObjNumbers = GetPostSearchNums(settings.ObjectNumbers);
			string strOldNumbers = GetPostSearchNums(settings.OldNumbers);
			// значение идет в settlement
			string npunktOkato = string.IsNullOrEmpty(settings.NPunktOkato) ? string.Empty : string.Format("{0}{1}", settings.NPunktOkato == settings.RayonOkato ? 2 : 1, settings.NPunktOkato);
			string strStreetType = GetPostStreetTypeByKladrSocr(settings.StreetType);
			// Makes a network request to the portal when both the settlement type and the district
			// are given.
			string strNPunktType = GetPostNPunktTypeByKladrSocr(settings.NPunktType, settings.RayonOkato, webClient);
			// Every value is non-null, using empty strings or "-1" for unset fields, so each key
			// is always posted.
			var result = new Dictionary<string, string> {
				{"search_action", "true"},
				//<input type="hidden" name="search_action" value="true">
				{"subject", string.Empty},
				//<input type="hidden" name="subject"> Субъект регистрации
				{"region", string.Empty},
				//<input type="hidden" name="region"> район
				{"settlement", npunktOkato},
				//<input type="hidden" name="settlement"> пункт регистрации // Населенный пункт
				{"cad_num", strCadNumbers},
				//<input type="hidden" name="cad_num"> Кадастровый номер (введенный пользователем)
				{"start_position", "59"},
				//<input type="hidden" name="start_position"> Позиция
				{"obj_num", strObjNumbers},
				//<input type="hidden" name="obj_num"> Условный номер (введенный пользователем)
				{"old_number", strOldNumbers},
				//<input type="hidden" name="old_number"> Устаревший номер (введенный пользователем)
				{"search_type", strSearchType},
				//<input type="hidden" name="search_type" value="CAD_NUMBER"> Тип поиска // еще есть OBJ_NUMBER, OLD_NUMBER, ADDRESS, RIGHTS
				{"subject_id", string.IsNullOrEmpty(settings.SubjectOkato) ? "-1" : "1" + settings.SubjectOkato},
				//<input type="hidden" name="subject_id" value="-1"> Выбран ли субъект // -1 если нет, иначе = "1" + ОКАТО
				{"region_id", string.IsNullOrEmpty(settings.RayonOkato) ? "-1" : "1" + settings.RayonOkato},
				//<input type="hidden" name="region_id" value="-1"> Выбран ли район // -1 если нет, иначе = "1" + ОКАТО (если Регион+Район, то полный ОКАТО)
				{"settlement_type", strNPunktType},
				//<input type="hidden" name="settlement_type" value="Не определено"> Тип населенного пункта
				{"settlement_id", string.IsNullOrEmpty(npunktOkato) ? "-1" : npunktOkato},
				//<input type="hidden" name="settlement_id" value="-1"> Выбран ли населенный пункт // -1 если нет, иначе = npunk_okato
				{"street_type", strStreetType},
				//<input type="hidden" name="street_type" value="str0"> Тип улицы
				//Справочник <select name="street_type" id="street_type">
				//<option value='str0'>Не определено</option>
				//<option value='str1'>ул</option><option value='str2'>пер</option><option value='str3'>пр-кт</option><option value='str4'>пл</option><option value='str5'>мкр</option><option value='str6'>аллея</option><option value='str7'>б-р</option><option value='str8'>аал</option><option value='str9'>аул</option><option value='str10'>въезд</option><option value='str11'>высел</option><option value='str12'>городок</option><option value='str13'>д</option><option value='str14'>дор</option><option value='str15'>ж/д_оп</option><option value='str16'>ж/д_будка</option><option value='str17'>ж/д_казарм</option><option value='str18'>ж/д_платф</option><option value='str19'>ж/д_ст</option><option value='str20'>ж/д_пост</option><option value='str21'>ж/д_рзд</option><option value='str22'>жт</option><option value='str23'>заезд</option><option value='str24'>казарма</option><option value='str25'>кв-л</option><option value='str26'>км</option><option value='str27'>кольцо</option><option value='str28'>линия</option><option value='str29'>м</option><option value='str30'>наб</option><option value='str31'>нп</option><option value='str32'>остров</option><option value='str33'>парк</option><option value='str34'>переезд</option><option value='str35'>п/р</option><option value='str36'>платф</option><option value='str37'>пл-ка</option><option value='str38'>полустанок</option><option value='str39'>п/ст</option><option value='str40'>п</option><option value='str41'>починок</option><option value='str42'>п/о</option><option value='str43'>проезд</option><option value='str44'>просек</option><option value='str45'>проселок</option><option value='str46'>проулок</option><option value='str47'>рзд</option><option value='str48'>сад</option><option value='str49'>с</option><option value='str50'>сквер</option><option value='str51'>сл</option><option value='str52'>ст</option><option value='str53'>стр</option><option value='str54'>тер</option><option value='str55'>тракт</option><option value='str56'>туп</option><option value='str57'>уч-к</option><option value='str58'>х</option><option value='str59'>ш</option>
				//</select>
				{"street", settings.Street ?? string.Empty},
				//<input type="hidden" name="street"> Улицы
				{"house", settings.House ?? string.Empty},
				//<input type="hidden" name="house"> Дом
				{"apartment", settings.Apartment ?? string.Empty},
				//<input type="hidden" name="apartment"> Квартира
				{"r_subject_id", string.IsNullOrEmpty(settings.RSubjectOkato) ? "-1" : "1" + settings.RSubjectOkato},
				//<input type="hidden" name="r_subject_id" value="-1">
				{"right_reg", settings.RightReg ?? string.Empty},
				//<input type="hidden" name="right_reg">
				{"encumbrance_reg", settings.EncumbranceReg ?? string.Empty},
				//<input type="hidden" name="encumbrance_reg">
			};
			return result;
		}
		/// <summary>
		/// Returns the portal's key for a KLADR settlement abbreviation, or "-1" when either input
		/// is empty, the abbreviation is not in the table, or the district's list lacks that type.
		/// For "г", "Город" is looked up in the downloaded list. The district list is downloaded
		/// before the abbreviation is checked.
		/// </summary>
		private static string GetPostNPunktTypeByKladrSocr(string nPunktType, string rayonOkato, KSWebClient webClient) {
			if(string.IsNullOrEmpty(nPunktType) || string.IsNullOrEmpty(rayonOkato))
				return "-1";
			Dictionary<string, string> nPunktTypes = GetNPunktTypes(rayonOkato, webClient);
			var trans = new Dictionary<string, string> {
				{"с", "Село"},
				{"п", "Поселок сельского типа"},
				{"х", "Хутор"},
				{"аул", "Аул"},
				{"г", "Город"},
				{"ст-ца", "Станица"},
				{"д", "Деревня"},
				{"п/ст", "Поселок при станции"},
				{"нп", "Населенный пункт"},
				{"у", "Улус"},
				{"ст", "Станция"},
				{"рзд", "Разъезд"},
				{"м", "Местечко"},
				{"сл", "Слобода"},
				{"дп", "Дачный поселок"},
				{"кп", "Курортный поселок"},
				{"пгт", "Поселок городского типа"},
			};
			string value;
			if(trans.ContainsKey(nPunktType)) {
				value = trans[nPunktType];
				if(nPunktTypes.ContainsKey(value)) {
					return nPunktTypes[value];
				}
			}
			return "-1";
		}
		/// <summary>
		/// Возвращает справочник РОСРЕЕСТРА "Тип населенного пунткта" для района
		/// Ключ - "тип населенного пункта", Значение - ключ объекта
		/// </summary>
		private static Dictionary<string, string> GetNPunktTypes(string rayonOkato, KSWebClient webClient) {
			// The parentId uses the same "1" + OKATO prefix as region_id in the posted form.
			string url = string.Format("/wps/PA_FCCLPGUOReqService/ru.fccland.pgu.online.request?ru.fccland.ibmportal.spring.portlet.handler.BeanNameParameterHandlerMapping-PATH=%2FChildsRegionTypesController&ru.fccland.ibmportal.spring.portlet.dispatcher.DispatcherServiceServlet.directRequest=x&parentId=1{0}", rayonOkato);
			string str = webClient.DownloadString(url);
			return ParseNPunktTypes(str);
		}
		/// <summary>
		/// Parses lines of the form "key;name" into a map from name to key, so "17;Село" yields
		/// "Село" → "17". Lines without exactly one semicolon, or with an empty part, are skipped,
		/// and the first key for a name wins.
		/// </summary>
		private static Dictionary<string, string> ParseNPunktTypes(string str) {
			var dictionary = new Dictionary<string, string>();
			string[] semicoloned;
			foreach(string s in str.Split('\n')) {
				semicoloned = s.Split(';');
				if(semicoloned.Length != 2 || string.IsNullOrEmpty(semicoloned[0]) || string.IsNullOrEmpty(semicoloned[1]) || dictionary.ContainsKey(semicoloned[1])) {
					continue;
				}
				dictionary.Add(semicoloned[1], semicoloned[0]);
			}
			return dictionary;
		}
		/// <summary>
		/// Maps a KLADR street abbreviation to the portal's select option value; empty or unknown
		/// abbreviations give "str0", the undefined option.
		/// </summary>
		private static string GetPostStreetTypeByKladrSocr(string socr) {
			if(string.IsNullOrEmpty(socr))
				return "str0";
			var trans = new Dictionary<string, string> {
				{"ул", "str1"},
				{"пер", "str2"},
				{"пр-кт", "str3"},
				{"пл", "str4"},
				{"мкр", "str5"},
				{"аллея", "str6"},
				{"б-р", "str7"},
				{"аал", "str8"},
				{"аул", "str9"},
				{"въезд", "str10"},
				{"высел", "str11"},
				{"городок", "str12"},
				{"д", "str13"},
				{"дор", "str14"},
				{"ж/д_оп", "str15"},
				{"ж/д_будка", "str16"},
				{"ж/д_казарм", "str17"},
				{"ж/д_платф", "str18"},
				{"ж/д_ст", "str19"},
				{"ж/д_пост", "str20"},
				{"ж/д_рзд", "str21"},
				{"жт", "str22"},
				{"заезд", "str23"},
				{"казарма", "str24"},
				{"кв-л", "str25"},
				{"км", "str26"},
				{"кольцо", "str27"},
				{"линия", "str28"},
				{"м", "str29"},
				{"наб", "str30"},
				{"нп", "str31"},
				{"остров", "str32"},
				{"парк", "str33"},
				{"переезд", "str34"},
				{"п/р", "str35"},
				{"платф", "str36"},
				{"пл-ка", "str37"},
				{"полустанок", "str38"},
				{"п/ст", "str39"},
				{"п", "str40"},
				{"починок", "str41"},
				{"п/о", "str42"},
				{"проезд", "str43"},
				{"просек", "str44"},
				{"проселок", "str45"},
				{"проулок", "str46"},
				{"рзд", "str47"},
				{"сад", "str48"},
				{"с", "str49"},
				{"сквер", "str50"},
				{"сл", "str51"},
				{"ст", "str52"},
				{"стр", "str53"},
				{"тер", "str54"},
				{"тракт", "str55"},
				{"туп", "str56"},
				{"уч-к", "str57"},
				{"х", "str58"},
				{"ш", "str59"},
			};
			return trans.ContainsKey(socr) ? trans[socr] : "str0";
		}
		/// <summary>
		/// Форматирует номера для поиска. Дополняет их по необходимости звездочкой и склеивает через точку с запятой.
		/// </summary>
		private static string GetPostSearchNums(ICollection<string> numbers) {
			// Null or empty lists give an empty string, and empty entries are skipped. "77 :
			// 01::0001" loses its spaces, "::" collapses to ":" and has fewer than four parts, so
			// it is sent as "77:01:0001*", while "77:01:0001:12" is sent unchanged. An entry of
			// only spaces and colons becomes a lone "*".
			if(numbers == null || numbers.Count == 0)
				return string.Empty;
			var words = new List<string>(numbers.Count);
			string strNums;
			string[] strings;
			foreach(string num in numbers) {
				if(string.IsNullOrEmpty(num))
					continue;
				strNums = num.Replace(" ", string.Empty).Replace("::", ":").TrimEnd(':');
				strings = strNums.Split(':');
				if(strings.Length < 4) {
					strNums += '*';
				}
				if(!string.IsNullOrEmpty(strNums))
					words.Add(strNums);
			}
			return string.Join(";", words.ToArray());
		}
		/// <summary>
		/// Search types without a case give an empty search_type value.
		/// </summary>
		private static string GetPostSearchType(RESearchType searchType) {
			switch(searchType) {
				case RESearchType.CadastrNum:
					return "CAD_NUMBER";
				case RESearchType.ObjNum:
					return "OBJ_NUMBER";
				case RESearchType.OldNum:
					return "OLD_NUMBER";
				case RESearchType.Address:
					return "ADDRESS";
				case RESearchType.Rights:
					return "RIGHTS";
			}
			return string.Empty;
		}
		/*[Загрузка] Нужен base address для получения полной информации, ссылка возвращается относительная 
			<form name="cc_ib_portal_services_onlineRequest_searchForm"
				action="/wps/PA_FCCLPGUOReqService/ru.fccland.pgu.online.request?ru.fccland.ibmportal.spring.portlet.handler.BeanNameParameterHandlerMapping-PATH=%2Flookup%2FfoundObjects"
		*/
		private static void SetBaseAddress(HtmlDocument htmlDocument, KSWebClient webClient) {
			// Only a base element with an href changes the client's address; otherwise the current
			// one is kept.
			string href = ParsingBaseHref(htmlDocument);
			if(string.IsNullOrEmpty(href))
				return;
			webClient.BaseAddress = href;
		}
		/// <summary>
		/// Returns the href of the first base element, or null when there is none or it has no
		/// href.
		/// </summary>
		private static string ParsingBaseHref(HtmlDocument htmlDocument) {
			XPathExpression xpath = XPathExpression.Compile("//base");
			HtmlNode node = htmlDocument.DocumentNode.SelectNodes(xpath).CreateIfNull().FirstOrDefault();
			if(node == null || !node.Attributes.Contains("href"))
				return null;
			return node.Attributes["href"].Value;
		}
		private static string ParsingActionLink(HtmlDocument htmlDocument) {
			// Uses the custom matches() XPath function from XsltContextEx to find a form whose
			// name ends in "_searchForm".
			XPathExpression xpath = XPathExpression.Compile(string.Format("//form[matches(@name,'{0}')]", "^(\\w*)_searchForm$"));
			xpath.SetContext(new XsltContextEx());
			HtmlNode node = htmlDocument.DocumentNode.SelectNodes(xpath).CreateIfNull().FirstOrDefault();
			if(node == null || !node.Attributes.Contains("action")) {
				// A plain Exception here propagates out of GetData and Load.
				throw new Exception("Не удалось определить адрес для поиска.");
			}
			return node.Attributes["action"].Value;
		}
		/// <summary>
		/// Parses the first page's links directly, then downloads later pages one by one on this
		/// thread while workers parse them and add their links to the shared synchronized
		/// dictionary. It returns null with infoMsg set when the first page has no links.
		/// </summary>
		private SynchronizedDictionary<string, DataSet> ParsingSearchResult(REDataResult dataResult, KSWebClient webClientEx, HtmlDocument htmlDocument, out string infoMsg) {
			SetBaseAddress(htmlDocument, webClientEx);
			int percent = 0;
			FireStateChanged(RELoadState.Search, percent);
			var fullInfoLinks = ParsingFullInfoLinks(htmlDocument);
			if(fullInfoLinks == null || fullInfoLinks.Count == 0) {
				infoMsg = ParsingInfoMsg(htmlDocument);
				return null;
			}
			int foundCount, beginShow, endShow;
			ParsingCountFoundObjects(htmlDocument, out foundCount, out beginShow, out endShow);
			int countShow = endShow - beginShow;
			// Page estimate for progress only: with 45 found shown 1 to 20, countShow is 19 and
			// maxPage is 2.
			int maxPage = countShow == 0 ? 0 : foundCount / countShow;
			string pageUrl = ParsingNextPageButton(htmlDocument);
			percent = 1;
			var asyncAction = new AsyncItemAction<HtmlDocument>(document => {
				SynchronizedDictionary<string, DataSet> links = ParsingFullInfoLinks(document);
				if(links != null && links.Count != 0) {
					fullInfoLinks.AddRange(links);
				}
			});
			// Paging stops when the next-page link is missing, or at the first empty download,
			// which is logged and keeps the links gathered so far.
			while(!string.IsNullOrEmpty(pageUrl)) {
				FireStateChanged(RELoadState.Search, percent * 100f / (maxPage));
				string htmlString = webClientEx.DownloadString(pageUrl);
				if(string.IsNullOrEmpty(htmlString)) {
					string msg = NotPageError(webClientEx.BaseAddress, pageUrl);
					dataResult.Log.Add(new RELog(msg));
					break;
				}
				htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(htmlString);
				SetBaseAddress(htmlDocument, webClientEx);
				// до обработки получаем ссылку на следующую страницу
				pageUrl = ParsingNextPageButton(htmlDocument);
				// The document is handed to a worker only after the next link has been read from
				// it.
				asyncAction.AddItem(htmlDocument);
				percent++;
				Sleep(PauseBetweenRequests);
			}
			// All page workers must finish before the count check and before the links are
			// returned.
			asyncAction.Wait();
			// A mismatch is only logged; the links collected so far are still returned.
			if(fullInfoLinks.Count != foundCount) {
				dataResult.Log.Add(new RELog("При поиске данных в росреесте потеряли данные."));
			}
			infoMsg = null;
			return fullInfoLinks;
		}
		/// <summary>
		/// Finds a navigation cell that holds the next-page image and extracts its target URL. A
		/// missing cell or onclick gives null, and an onclick the regex does not match gives an
		/// empty string; either one ends the paging loop.
		/// </summary>
		private static string ParsingNextPageButton(HtmlDocument htmlDocument) {
			HtmlNode node = htmlDocument.DocumentNode.SelectNodes("//td[contains(@id,'js_es') and @class='brdnav0']").CreateIfNull().FirstOrDefault(htmlNode => htmlNode.SelectNodes(".//img[@alt='Следующая страница']") != null);
			if(node == null)
				return null;
			string href = node.Attributes["onclick"] != null ? node.Attributes["onclick"].Value : null;
			if(href == null)
				return null;
			Match match = RegexWindowLocationHref.Match(href);
			return match.Groups[1].Value;
		}
		/// <summary>
		/// All three outputs stay 0 when the stats div is missing or its text does not match,
		/// because ToInt turns an empty group into 0.
		/// </summary>
		private static void ParsingCountFoundObjects(HtmlDocument htmlDocument, out int foundCount, out int beginShow, out int endShow) {
			foundCount = 0;
			beginShow = 0;
			endShow = 0;
			HtmlNode node = htmlDocument.DocumentNode.SelectNodes("//div[@id='pg_stats']").CreateIfNull().FirstOrDefault();
			if(node != null) {
				string str = HtmlValueToText(node.InnerText);
				Match match = RegexCountFoundObjects.Match(str);
				foundCount = ToInt(match.Groups[1].Value);
				beginShow = ToInt(match.Groups[2].Value);
				endShow = ToInt(match.Groups[3].Value);
			}
		}
		/// <summary>
		/// Returns 0 for anything int.TryParse rejects, including empty strings.
		/// </summary>
		private static int ToInt(string s) {
			int result;
			return int.TryParse(s, out result) ? result : 0;
		}
		/// <summary>
		/// Uses InnerHtml so that &lt;br&gt; tags are turned into spaces by HtmlValueToText; blank
		/// text gives null.
		/// </summary>
		private static string ParsingInfoMsg(HtmlDocument htmlDocument) {
			HtmlNode node = htmlDocument.DocumentNode.SelectNodes("//span[@class='t12']").CreateIfNull().FirstOrDefault();
			if(node == null)
				return null;
			string str = HtmlValueToText(node.InnerHtml);
			return string.IsNullOrEmpty(str) ? null : str;
		}
		/// <summary>
		/// Each result row's first link with a non-empty href becomes a key, and the XPath
		/// guarantees the href attribute exists. Its DataSet is seeded with the source row "ЕГРН",
		/// so SetValue gives every object type_info 2.
		/// </summary>
		private static SynchronizedDictionary<string, DataSet> ParsingFullInfoLinks(HtmlDocument htmlDocument) {
			var result = new SynchronizedDictionary<string, DataSet>();
			HtmlNodeCollection nodes = htmlDocument.DocumentNode.SelectNodes("//tr[contains(@id,'js_oTr')]");
			if(nodes == null || nodes.Count == 0) {
				return result;
			}
			HtmlNode node;
			DataSet data;
			foreach(HtmlNode htmlNode in nodes) {
				node = htmlNode.SelectNodes(".//a[@href != '']").CreateIfNull().FirstOrDefault();
				if(node == null)
					continue;
				data = CreateRosreestrDataSet();
				data.Tables["main"].Rows.Add(new object[] { "Источник", "ЕГРН" });
				result.Add(node.Attributes["href"].Value, data);
			}
			return result;
		}
		/// <summary>Получает список объектов с полной информацией. По очереди запрашивает каждую страничку.</summary>
		private void ParsingFullInfo(KSWebClient webClientEx, SynchronizedDictionary<string, DataSet> fullInfoLinks) {
			// Detail pages are downloaded one at a time and parsed on workers. A failed download
			// is skipped without advancing the progress count, and its DataSet keeps only the
			// seeded source row.
			if(fullInfoLinks == null || fullInfoLinks.Count == 0)
				return;
			int percent = 0;
			int maxPercent = fullInfoLinks.Count;
			var asyncAction = new AsyncItemAction<object[]>(ParsingPageWaitCallback);
			foreach(KeyValuePair<string, DataSet> pair in fullInfoLinks) {
				FireStateChanged(RELoadState.DataLoading, percent * 100f / maxPercent);
				string strHtml = webClientEx.DownloadString(pair.Key);
				if(string.IsNullOrEmpty(strHtml)) {
					continue;
				}
				var htmlDocument = new HtmlDocument();
				htmlDocument.LoadHtml(strHtml);
				// Each worker writes only into the DataSet of its own link, since every link has a
				// separate DataSet.
				asyncAction.AddItem(new object[] { htmlDocument, pair.Value });
				percent++;
				Sleep(PauseBetweenRequests);
			}
			asyncAction.Wait();
			FireStateChanged(RELoadState.DataLoading, 100);
		}
		/// <summary>
		/// Unpacks the document and DataSet pair built in ParsingFullInfo.
		/// </summary>
		private static void ParsingPageWaitCallback(object state) {
			object[] context = (object[])state;
			var htmlDocument = (HtmlDocument)context[0];
			var data = (DataSet)context[1];
			ParsingPage(htmlDocument, data);
		}
		/// <summary>
		/// The first title cell gives the object type. The first table's two-cell rows become main
		/// name/value pairs. The second table is read as old numbers only when the second title
		/// mentions them. Two-cell rows under r_enc become rights and restrictions, except header
		/// cells whose class contains "tdcap".
		/// </summary>
		private static void ParsingPage(HtmlDocument htmlDocument, DataSet data) {
			HtmlNodeCollection title = htmlDocument.DocumentNode.SelectNodes("//td[@class='brdw0111' and not(child::div)]").CreateIfNull();
			if(title.Count > 0) {
				data.Tables["main"].Rows.Add(new object[] { "Тип объекта", HtmlValueToText(title[0].InnerText) });
			}
			HtmlNodeCollection tables = htmlDocument.DocumentNode.SelectNodes("//td[@class='brdw1010']//table");
			if(tables != null) {
				HtmlNodeCollection nodeList;
				if(tables.Count > 0) {
					nodeList = tables[0].SelectNodes(".//tr");
					if(nodeList != null) {
						foreach(HtmlNode node in nodeList) {
							HtmlNodeCollection nodes = node.SelectNodes(".//td");
							if(nodes == null || nodes.Count != 2) {
								continue;
							}
							string name = HtmlValueToText(nodes[0].InnerText);
							string value = HtmlValueToText(nodes[1].InnerText);
							data.Tables["main"].Rows.Add(new object[] { name, value });
						}
					}
				}
				var tdenum = new List<string> { "Устаревшие номера", "Ранее присвоенные номера" };
				// Both a second table and a second title cell are needed, and the title must
				// contain one of the two phrases.
				if(tables.Count > 1 && title.Count > 1 && tdenum.Any(s => HtmlValueToText(title[1].InnerText).Contains(s))) {
					nodeList = tables[1].SelectNodes(".//tr");
					if(nodeList != null) {
						foreach(HtmlNode node in nodeList) {
							HtmlNodeCollection nodes = node.SelectNodes(".//td");
							if(nodes == null || nodes.Count != 2) {
								continue;
							}
							string name = HtmlValueToText(nodes[0].InnerText);
							string num = HtmlValueToText(nodes[1].InnerText);
							data.Tables["obsolete_num"].Rows.Add(new object[] { name, num });
						}
					}
				}
			}
			HtmlNodeCollection nodeList2 = htmlDocument.DocumentNode.SelectNodes("//div[@id='r_enc']//table//tr");
			if(nodeList2 != null) {
				foreach(HtmlNode node in nodeList2) {
					HtmlNodeCollection nodes = node.SelectNodes(".//td");
					if(nodes == null || nodes.Count != 2) {
						continue;
					}
					if(nodes[0].Attributes.Contains("class") && nodes[0].Attributes["class"].Value.Contains("tdcap")) {
						continue;
					}
					string name = HtmlValueToText(nodes[0].InnerText);
					string value = HtmlValueToText(nodes[1].InnerText);
					data.Tables["prav"].Rows.Add(new object[] { name, value });
				}
			}
		}
		/// <summary>
		/// Builds one outcome row per link on workers and collects unrecognized names per URL; the
		/// out parameter is set only after every worker has finished.
		/// </summary>
		private static void FillOutcomeTable(IEnumerable<KeyValuePair<string, DataSet>> searchResult, DataTable table, out SynchronizedDictionary<string, SynchronizedDictionary<string, string>> unknownFields) {
			var result = new SynchronizedDictionary<string, SynchronizedDictionary<string, string>>();
			var asyncAction = new AsyncItemAction<KeyValuePair<string, DataSet>>(pair => {
				DataRow row;
				// NewRow, the filling of the row and Rows.Add run under the table's SyncRoot lock
				// because several workers write into the same DataTable, and a detached row keeps
				// its values in the table's shared column storage, which the other workers' NewRow
				// and row writes change at the same time.
				// Rows end up in the order the workers finish, not in search order.
				lock(table.Rows.SyncRoot) {
					row = table.NewRow();
					FillOutcomeRow(row, pair.Value, pair.Key, result);
					PostSetValue(row);
					table.Rows.Add(row);
				}
			});
			// Enumerates the links on this thread while workers only read the pair handed to them.
			foreach(KeyValuePair<string, DataSet> pair in searchResult) { asyncAction.AddItem(pair); }
			asyncAction.Wait();
			unknownFields = result;
		}
		/// <summary>
		/// Copies every non-empty main pair into the row through SetValue; pairs it rejects are
		/// stored under the page URL. This runs inside the table lock, so access to unknownFields
		/// here is serialized.
		/// </summary>
		private static void FillOutcomeRow(DataRow outcomeRow, DataSet pageData, string url, SynchronizedDictionary<string, SynchronizedDictionary<string, string>> unknownFields) {
			foreach(DataRow row in pageData.Tables["main"].Rows.Cast<DataRow>()) {
				var name = (string)row["name"];
				var value = (string)row["value"];
				if(string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value)) {
					continue;
				}
				if(!SetValue(outcomeRow, name, value)) {
					if(unknownFields.ContainsKey(url)) {
						unknownFields[url].Add(name, value);
					}
					else {
						unknownFields.Add(url, new SynchronizedDictionary<string, string> {
							{name, value}
						});
					}
				}
			}
		}
		/// <summary>
		/// Flattens the per-URL maps and groups them by field name with distinct values: two
		/// objects that both report unknown field X with value "a" give one entry X with the single
		/// value "a".
		/// </summary>
		private static void WriteLogUnknownFields(REDataResult result, SynchronizedDictionary<string, SynchronizedDictionary<string, string>> unknownFields) {
			if(unknownFields.Count == 0)
				return;
			var grFields = unknownFields.SelectMany(pair => pair.Value).GroupBy(pair => pair.Key, pair => pair.Value);
			REUnknownField unknownField;
			foreach(var field in grFields) {
				unknownField = new REUnknownField(field.Key);
				unknownField.Values.AddRange(field.Distinct());
				result.UnknownFields.Add(unknownField);
			}
		}
		/// <summary>
		/// Runs after all fields are set, so the order of area and unit rows on the page does not
		/// matter. Square kilometres (okei 3) become square metres: 0.5 becomes 500000 with okei 1.
		/// </summary>
		private static void PostSetValue(DataRow row) {
			object okei = row["okei"];
			if(okei != DBNull.Value && (byte)okei == 3 && row["area"] != DBNull.Value) {
				var area = (decimal)row["area"];
				row["area"] = area * 1000000;
				row["okei"] = 1;
				row["sokei"] = "Квадратный метр";
			}
		}
		/// <summary>
		/// Writes a detail-page pair into the matching outcome columns and returns true when it is
		/// recognized. An unrecognized object type still sets type_obj to Unknown but returns
		/// false, so it is also reported as an unknown field.
		/// </summary>
		private static bool SetValue(DataRow row, string name, string value) {
			DateTime dateTime;
			switch(name) {
				case "Источник":
					switch(value) {
						case "ГКН":
							row["type_info"] = 0;
							break;
						case "ЕГРП":
							row["type_info"] = 1;
							break;
						case "ЕГРН":
							row["type_info"] = 2;
							break;
						default:
							return false;
					}
					row["stype_info"] = value;
					return true;
				case "Тип объекта":
					switch(value) {
						case "Земельный участок":
							row["type_obj"] = (int)REObjectTypeCadastr.Land;
							row["type_obj_name"] = value;
							break;
						case "Здание (строение)":
						case "Здание":
							row["type_obj"] = (int)REObjectTypeCadastr.Building;
							row["type_obj_name"] = value;
							break;
						case "Помещение":
							row["type_obj"] = (int)REObjectTypeCadastr.Flat;
							row["type_obj_name"] = value;
							break;
						case "Объект капитального строительства":
							row["type_obj"] = (int)REObjectTypeCadastr.ConstructionObject;
							row["type_obj_name"] = value;
							break;
						case "Сооружение":
							row["type_obj"] = (int)REObjectTypeCadastr.Constructions;
							row["type_obj_name"] = value;
							break;
						case "Объект незавершенного строительства":
							row["type_obj"] = (int)REObjectTypeCadastr.UnfinishedConstruction;
							row["type_obj_name"] = value;
							break;
						default:
							row["type_obj"] = (int)REObjectTypeCadastr.Unknown;
							row["type_obj_name"] = value;
							return false;
					}
					return true;
				case "(ОКС) Тип:":
					row["oks_type_name"] = value;
					return true;
				case "Кадастровый номер:":
				case "Условный номер:":
					switch(name) {
						case "Кадастровый номер:":
							row["cad_num_type"] = 0;
							row["scad_num_type"] = "Кадастровый";
							break;
						case "Условный номер:":
							row["cad_num_type"] = 1;
							row["scad_num_type"] = "Условный";
							break;
						default:
							return false;
					}
					// After stripping other characters, the first three colon parts form cad_num
					// and the rest, without leading zeros, forms cad_num_end: "77:01:0001001:0042"
					// gives "77:01:0001001", "42" and full "77:01:0001001:42".
					value = RegexLandNum.Replace(value, string.Empty);
					string[] ss = value.Split(':');
					string cn = string.Join(":", ss.Take(3).ToArray());
					string cne = RegexLeadingZeros.Replace(string.Join(":", ss.Skip(3).ToArray()), string.Empty);
					row["cad_num"] = cn;
					row["cad_num_end"] = cne;
					row["cad_num_full"] = string.Format("{0}:{1}", cn, cne);
					return true;
				case "Статус земельного участка:":
					row["status"] = value;
					return true;
				case "Дата постановки на кадастровый учет:":
					row["date_set"] = value;
					return true;
				case "Дата снятия с учета:":
					row["date_remov"] = value;
					return true;
				case "Категория земель:":
					row["land_kateg"] = value;
					return true;
				// Several labels feed the same area column; decimal.TryParse uses the current
				// culture, and unparsable text is reported as unknown.
				case "Площадь участка:":
				case "Площадь:":
				case "Земельный участок":
				case "Площадь ОКС'a:":
					decimal dec;
					if(!decimal.TryParse(value, out dec)) {
						return false;
					}
					row["area"] = dec;
					return true;
				// Only the three listed unit names map to codes 1 to 3; any other unit is reported
				// as unknown.
				case "Единица измерения (код):":
				case "Единицы измерения площади:":
					byte okei;
					switch(value) {
						case "Квадратный метр":
							okei = 1;
							break;
						case "Гектар":
							okei = 2;
							break;
						case "Квадратный километр":
							okei = 3;
							break;
						default:
							return false;
					}
					row["okei"] = okei;
					row["sokei"] = value;
					return true;
				case "Кадастровая стоимость:":
					decimal cost;
					if(!decimal.TryParse(value, out cost)) {
						return false;
					}
					row["price"] = cost;
					return true;
				case "Дата утверждения стоимости:":
					// Parsed with the current culture; values that fail to parse leave the column
					// empty and are reported as unknown.
					if(!DateTime.TryParse(value, out dateTime)) {
						return false;
					}
					row["date_set_price"] = dateTime;
					return true;
				case "Адрес (местоположение):":
				case "Адреса (местоположение):":
					row["adr"] = value;
					return true;
				case "Наличие зарегистрированных прав:":
					row["pravo"] = value;
					return true;
				case "Этаж:":
					row["floor"] = value;
					return true;
				case "Дата обновления информации:":
					if(!DateTime.TryParse(value, out dateTime)) {
						return false;
					}
					row["date_update_info"] = dateTime;
					return true;
				case "Раздел:":
					row["razdel"] = value;
					return true;
			}
			return false;
		}
	}
}
