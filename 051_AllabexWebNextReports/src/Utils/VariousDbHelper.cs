/*
 * Prepares print parameters for running one report against several databases. The public
 * GetMultiDataParams resolves the registration model; when any parameters result, it sets
 * NoGetDataFromBase on the print outcome. The private overload builds one PrintMultiDataParam per
 * database item and keeps the maket settings' database list in step with the linked items.
 * GetDataSourceAsync builds each item's connection and sets up service authentication when a
 * service URL is present. It then fills in user and version details from the registration model.
 */
namespace Allabex.WebNext.Reports.Utils;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.DbClient;
using Allabex.Reports.Core.DomainModels.Utils;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Report;
using Allabex.Services.Common.SslPolicy;
using Allabex.Utilities;
using Allabex.Webservice.Client;

public static class VariousDbHelper {
	public static async Task<List<PrintMultiDataParam>> GetMultiDataParams(ModelProvider<RegistrationModel> registrationModelProvider, List<VariousDbItem> variousDbItems, ConnectionSettings connectionSettings, ReportOutcome reportOutcome, PrintOutcome printOutcome, ServiceHelper serviceHelper, IServerCertificateValidator serverCertificateValidator) {
		var result = new List<PrintMultiDataParam>();

		// Null or empty items, or a null provider, give an empty list and leave NoGetDataFromBase
		// untouched.
		if (variousDbItems?.Count > 0 && registrationModelProvider != null) {
			var registrationModel = registrationModelProvider.ResolveModel();
			result = await GetMultiDataParams(registrationModel!, connectionSettings, reportOutcome, variousDbItems, serviceHelper, serverCertificateValidator);

			if (result.Count > 0) {
				printOutcome.NoGetDataFromBase = true;
			}
		}

		return result;
	}

	private static async Task<List<PrintMultiDataParam>> GetMultiDataParams(RegistrationModel registrationModel, ConnectionSettings connectionSettings, ReportOutcome outcome, List<VariousDbItem> variousDbItems, ServiceHelper serviceHelper, IServerCertificateValidator serverCertificateValidator) {
		var result = new List<PrintMultiDataParam>();

		if (variousDbItems?.Count > 0) {
			var xml = outcome.GetXmlAndTypes(out var nastrTypes, out var objCode);

			// Empty XML returns an empty list before any data source is opened.
			if (string.IsNullOrEmpty(xml)) return result;

			var reportObjectUser = outcome.MaketSettingsOutcome != null ? outcome.MaketSettingsOutcome.ReportObjectUser : ReportUtils.GetUserVariant(xml, connectionSettings);

			// The database list is rebuilt from scratch: it is reset here, filled below with items
			// whose LinkDb is nonzero, and set to null at the end if none were added.
			if (outcome.MaketSettingsOutcome != null) {
				outcome.MaketSettingsOutcome.ReportObjectUser.DataBases = [];
			}

			foreach (var variousDbItem in variousDbItems) {
				// A financial year is passed only for linked databases with a positive year, e.g.
				// FinYear 0 or LinkDb 0 gives null.
				int? finYear = variousDbItem.FinYear is <= 0 or null || variousDbItem.LinkDb == 0 ? null : variousDbItem.FinYear;
				// Items are processed one after another, each awaiting its own data source.
				var ds = await GetDataSourceAsync(connectionSettings, registrationModel, variousDbItem, serviceHelper, serverCertificateValidator);

				// An item with LinkDb 0 carries the report XML and no override settings; any other
				// item gets override settings from GetNastrs and no XML. IsMaket is true only for
				// the object code MAKET_GENERATOR.
				result.Add(
					new PrintMultiDataParam {
						UserId = connectionSettings.UserId,
						ObjCode = objCode,
						IsMaket = objCode == "MAKET_GENERATOR",
						ConnectionSettings = ds.ConnectionSettings,
						Caption = variousDbItem.DbName,
						VariantLink = variousDbItem.VariantLink != 0 ? variousDbItem.VariantLink : 0,
						Xml = variousDbItem.LinkDb == 0 ? xml : null,
						OvverideNastrs = variousDbItem.LinkDb != 0 ? ReportUtils2.GetNastrs(finYear, reportObjectUser, nastrTypes) : null
					});

				if (variousDbItem.LinkDb != 0 && outcome.MaketSettingsOutcome != null) {
					outcome.MaketSettingsOutcome.ReportObjectUser.DataBases.Add(
						new ReportObjectDataBase {
							ServerName = variousDbItem.Server,
							DbName = variousDbItem.DbName,
							VarLink = variousDbItem.VariantLink,
							VarCode = variousDbItem.VariantCode,
							VarName = variousDbItem.VariantName
						});
				}
			}

			if (outcome.MaketSettingsOutcome != null && !outcome.MaketSettingsOutcome.ReportObjectUser.DataBases.Any()) {
				outcome.MaketSettingsOutcome.ReportObjectUser.DataBases = null;
			}
		}

		return result;
	}

	public static async Task<DataSource> GetDataSourceAsync(ConnectionSettings connectionSettings, RegistrationModel registrationModel, VariousDbItem variousDbItem, ServiceHelper serviceHelper, IServerCertificateValidator serverCertificateValidator, CancellationToken cancellationToken = default) {
		var connection = variousDbItem.GetConnectionSettings(connectionSettings, ApplicationType.WebNextForms);
		var dataSource = new DataSource(connection);

		// Service settings are queried only when a service URL is set. This happens before the
		// user lookup, so that lookup runs with the authentication method, serialization choice
		// and any token already on the data source.
		if (!string.IsNullOrEmpty(connection.ServiceUrl)) {
			// Registers the service URL with the certificate validator before the first request to
			// it.
			serverCertificateValidator.AddTrustServerCertificates(connection.ServiceUrl);

			using var appService = serviceHelper.GetAppService(dataSource);

			var serviceInfo = await serviceHelper.GetServiceInfoAsync(appService, cancellationToken);
			dataSource.AuthenticationMethod = serviceInfo.AuthenticationMethod;
			connection.UseJsonSerialization = serviceInfo.UseJson;

			if (dataSource.UseBuiltInJwtBearer) {
				await serviceHelper.SetDbTokenAsync(dataSource, cancellationToken);
			}
		}

		// User type, id, link and versions are written onto the connection that was passed to the
		// data source.
		var userInfo = await registrationModel.GetUserTypeAsync(dataSource, cancellationToken: cancellationToken);
		connection.UserType = userInfo.UserType;
		connection.UserId = userInfo.Id;
		connection.UserLink = userInfo.Link;
		connection.DbVersion = userInfo.DbVersion;
		connection.PlatformVersion = userInfo.PlatformVersion;

		return dataSource;
	}
}
