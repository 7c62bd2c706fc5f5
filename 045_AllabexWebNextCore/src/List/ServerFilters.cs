/*
 * Applies a user's saved report filter to a document list request. An optional JSON form is first
 * deserialized into a ReportObjectUser. That object is stamped with the session's database
 * connection details and turned into filter XML by ReportUtils. The XML is then placed either in
 * the identifier's VariantXML or, when the object parameters have an "@cXmlFilter" entry, in that
 * parameter instead. Whenever a filter is applied, UseSearchFilter is switched off.
 */
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Report;
using Allabex.DbClient;
using Allabex.Utilities.Serialization;

namespace Allabex.WebNext.Core.List
{
    public class ServerFilters
    {
        public static void ApplyServerFilters(UserSession userSession, ref DocumentListIdentifier identifier, string rou = null)
        {
            // A missing filter string or session leaves the identifier untouched.
            if (rou is null || userSession is null) return;
            ReportObjectUser reportObjectUser = (ReportObjectUser) JsonConvert.DeserializeObject(rou, typeof(ReportObjectUser));
            ApplyServerFilters(userSession, ref identifier, reportObjectUser);
        }

        public static void ApplyServerFilters(UserSession userSession, ref DocumentListIdentifier identifier, ReportObjectUser rou)
        {
            if (rou is null) return;

            ConnectionSettings connection = userSession.DataSource.Connection;

            rou.Info = new ReportObjectInfo
            {
                DBName = connection.DataBase,
                ServerName = connection.Server,
                LoginName = connection.UserName
            };

            // The ParentCode comparison ignores case, so any casing of the search layout code
            // counts as a search.
            var maketIsSearch = "SYS_MAKET_FA_SEARCH".Equals(rou.Variant.ParentCode, System.StringComparison.OrdinalIgnoreCase);

            var xml = ReportUtils.PrepareUserXML(rou);
            // For layout modes 1 and 2 outside the search layout, everything before the first
            // "<nastrs>" tag, in any case, is dropped. Example: "<a><nastrs>x</nastrs></a>"
            // becomes "<nastrs>x</nastrs></a>". Without that tag the XML is kept whole.
            if ((rou.Variant.MaketMode == 1 || rou.Variant.MaketMode == 2) && !maketIsSearch)
            {
                int nastrsStartPosition = xml.IndexOf("<nastrs>", System.StringComparison.InvariantCultureIgnoreCase);
                if (nastrsStartPosition != -1)
                {
                    xml = xml.Substring(nastrsStartPosition);
                }
            }

            identifier.VariantXML = xml;

            if(identifier.ObjectParameters != null)
            {
                // The key is matched after trimming spaces, so " @cXmlFilter " counts as a match,
                // but it is stored back under its original untrimmed form.
                var hasCXmlFilter = identifier.ObjectParameters.Dictionary.Keys.Any(k => k.Trim() == "@cXmlFilter");

                if (hasCXmlFilter)
                {
                    // A new dictionary is built instead of assigning into the one being
                    // enumerated, because changing a Dictionary while iterating its Keys throws.
                    var newObjectParameterDictionary = new SerializableDictionary<string>();

                    foreach (var key in identifier.ObjectParameters.Dictionary.Keys)
                    {
                        if (key.Trim() == "@cXmlFilter")
                        {
                            newObjectParameterDictionary.Add(key, xml);
                            // The XML is moved into the parameter, so VariantXML is cleared and
                            // the filter is carried only once.
                            identifier.VariantXML = null;
                        }
                        else
                        {
                            newObjectParameterDictionary.Add(key, identifier.ObjectParameters.Dictionary[key]);
                        }
                    }

                    identifier.ObjectParameters.Dictionary = newObjectParameterDictionary;
                }
            }
            identifier.UseSearchFilter = false;
        }
    }
}
