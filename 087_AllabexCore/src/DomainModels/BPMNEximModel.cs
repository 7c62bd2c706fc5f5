/*
 * Moves business-process routes between the database and files. Export calls
 * dbo.bpms_router_export once per route link and names the returned tables after RouteTables. Each
 * route, or all of them merged, is then written as DataSet XML with schema or as an XPDL package
 * built from those tables. Import reads each file back into the same table shape, directly for XML
 * or through ImportXPDL and a BPMNRoute for XPDL, and passes the data set's XML to
 * dbo.bpms_router_import, collecting a result per file. The table and column names used by Write
 * and Read must match those LoadRouteAsync gives the export's tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.BPMS;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Export and import of the routes of business processes. A route is read from the database by
    /// dbo.bpms_router_export (its tables bpms_router, bpms_object, bpms_object_link,
    /// bpms_object_link_detail) and written as the XML of those tables or as XPDL; an imported file
    /// is given back to the database as that XML by dbo.bpms_router_import.
    /// </summary>
    public class BPMNEximModel : BaseModel
    {
        /// <summary>
        /// Namespace every XPDL element is written in and looked up in; a file whose elements use
        /// another namespace has no WorkflowProcess found and fails to import.
        /// </summary>
        private static readonly XNamespace Xpdl = "http://www.wfmc.org/2008/XPDL2.1";
        /// <summary>
        /// Names given to the export's result tables by position, so the first table returned
        /// becomes bpms_router and so on; Write, Read and Merge all find tables by these names.
        /// </summary>
        private static readonly string[] RouteTables = { "bpms_router", "bpms_object", "bpms_object_link", "bpms_object_link_detail" };

        private readonly DbAccessProvider m_dbAccessProvider;

        public BPMNEximModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// Writes the routes of the object to obj.Path: one file when it names a file, else a file
        /// per route in that folder. The result links the written file (or folder) under obj.PathWeb.
        /// </summary>
        public async Task<HtmlResult> ExportModelAsync(BPMNEximObject obj, DataSource dataSource, CancellationToken cancellationToken = default)
        {
            // Both enum values select XPDL output; any other value writes DataSet XML.
            var xpdl = obj.BPMNExport == BPMNExport.XPDL || obj.BPMNExport == BPMNExport.ExportXPDL;
            // A path with an extension, e.g. "C:\out\routes.xml", is one file for all routes;
            // "C:\out\routes" is a folder holding a file per route.
            var singleFile = Path.HasExtension(obj.Path);
            var folder = singleFile ? Path.GetDirectoryName(obj.Path) : obj.Path;
            // Creates the target folder, or the file's folder, when it is missing and does nothing
            // when it exists.
            Directory.CreateDirectory(folder);

            var files = new List<string>();
            var routes = new DataSet("bpmn");
            // Each link is indexed: item 2 is the route link given to the export, item 1 the name
            // used for the route's own file.
            foreach (var link in obj.Links)
            {
                var route = await LoadRouteAsync(dataSource, obj.ObjCode, link[2], cancellationToken).ConfigureAwait(false);
                if (!singleFile)
                {
                    // The file name falls back to the route link when item 1 is null; e.g. items
                    // {…, "Order", "R17"} in XPDL mode give "Order.xpdl", and {…, null, "R17"}
                    // give "R17.xpdl".
                    var file = Path.Combine(folder, (link[1] ?? link[2]) + (xpdl ? ".xpdl" : ".xml"));
                    Write(route, file, xpdl, obj.Caption);
                    files.Add(file);
                }
                else
                {
                    // Merge matches tables by name, so the renaming in LoadRouteAsync lets the
                    // rows of every route land in the same four tables.
                    routes.Merge(route);
                }
            }
            if (singleFile)
            {
                Write(routes, obj.Path, xpdl, obj.Caption);
                files.Add(obj.Path);
            }

            // The session id is always added, empty when null, and the file name only in
            // single-file mode; both are URL-escaped.
            var web = obj.PathWeb + "?sessionId=" + Uri.EscapeDataString(obj.SessionId ?? string.Empty)
                + (singleFile ? "&fileName=" + Uri.EscapeDataString(Path.GetFileName(obj.Path)) : string.Empty);
            // The message counts the links asked for, while Result counts the files written, which
            // is 1 in single-file mode.
            return new HtmlResult($"Выгружено маршрутов: {obj.Links.Count}", files.ToArray()) { Link = web, Result = files.Count };
        }

        /// <summary>
        /// Gives the files (XML of the route tables or XPDL) to the database as routes or
        /// dictionaries of the object; the result counts the files imported.
        /// </summary>
        public async Task<HtmlResult> ImportModelAsync(BPMNEximObject obj, DataSource dataSource, CancellationToken cancellationToken = default)
        {
            var results = await ImportRouterAsync(obj, dataSource, cancellationToken).ConfigureAwait(false);
            // A file failed when its Result is non-zero; its entry pairs the bare file name with
            // the error text kept in HtmlBody.
            var failed = results.Where(r => r.Value.Result != 0).Select(r => Path.GetFileName(r.Key) + ": " + r.Value.HtmlBody).ToArray();
            // Result is the number of failed files, so 0 means every file was imported; the text
            // is the count of files or the failures joined by line breaks.
            return new HtmlResult(failed.Length == 0 ? $"Загружено файлов: {results.Count}" : string.Join("<br>", failed)) { Result = failed.Length };
        }

        /// <summary>
        /// Imports each file on its own; the result of a file has Result 0 when it was imported,
        /// else 1 and the error.
        /// </summary>
        public async Task<Dictionary<string, HtmlResult>> ImportRouterAsync(BPMNEximObject obj, DataSource dataSource, CancellationToken cancellationToken = default)
        {
            var results = new Dictionary<string, HtmlResult>();
            foreach (var file in obj.Files)
            {
                // The try around each file keeps one bad file from stopping the rest; the
                // exception message becomes that file's result.
                try
                {
                    // Read also yields the route name, which becomes the text of a successful
                    // result.
                    var data = Read(file, out var routeName);
                    var dbAccess = m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
                    var cObj = dbAccess.CreateParameter("cObj", obj.ObjCode);
                    // The mode is sent as the enum member's name.
                    var cMode = dbAccess.CreateParameter("cMode", obj.BPMNExport.ToString());
                    // The whole data set goes as a single XML string from GetXml, without its
                    // schema.
                    var xData = dbAccess.CreateParameter("xData", data.GetXml());
                    await dbAccess.ExecuteNonQueryAsync(dataSource.ConnectionSettings, null, CommandType.Text,
                        "select dbo.bpms_router_import(" + dbAccess.GetParameterPlaceholder(cObj.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(cMode.ParameterName) + ", " +
                        dbAccess.GetParameterPlaceholder(xData.ParameterName) + ")", cancellationToken, cObj, cMode, xData).ConfigureAwait(false);
                    // Results are keyed by file path, so a path listed twice keeps only its last
                    // outcome.
                    results[file] = new HtmlResult(routeName);
                }
                catch (Exception e)
                {
                    results[file] = new HtmlResult(e.Message) { Result = 1 };
                }
            }
            return results;
        }

        /// <summary>
        /// Reads the XPDL file into the route: its head, its activities as elements, its
        /// transitions as connections. Activities of a kind the routes cannot hold become tasks,
        /// and their kinds are given back.
        /// </summary>
        public void ImportXPDL(BPMNRoute route, string fileName, out List<BPMNElementType> extentedSubroutineElementTypes)
        {
            extentedSubroutineElementTypes = new List<BPMNElementType>();
            var document = XDocument.Load(fileName);
            // Only the first WorkflowProcess is read; a file with none throws
            // InvalidDataException, which ImportRouterAsync records as that file's failure.
            var process = document.Descendants(Xpdl + "WorkflowProcess").FirstOrDefault()
                          ?? throw new InvalidDataException("В файле нет описания процесса XPDL: " + Path.GetFileName(fileName));
            route.RouterInfo.ID = (string)process.Attribute("Id");
            route.RouterInfo.Name = (string)process.Attribute("Name");

            foreach (var activity in process.Descendants(Xpdl + "Activity"))
            {
                // An activity without a Type attribute, or whose Type names no BPMNElementType
                // (the match is case-sensitive), becomes Task. A known type other than Task,
                // StartEvent, EndEvent or Inclusive keeps its type and is also added to the out
                // list.
                var kind = (string)activity.Attribute("Type") ?? nameof(BPMNElementType.Task);
                if (!Enum.TryParse(kind, out BPMNElementType type))
                    type = BPMNElementType.Task;
                else if (type != BPMNElementType.Task && type != BPMNElementType.StartEvent && type != BPMNElementType.EndEvent && type != BPMNElementType.Inclusive)
                    extentedSubroutineElementTypes.Add(type);
                // Title and TitleContent both take the Name attribute; Position is the first
                // Coordinates under the activity, or PointF.Empty when there is none.
                route.Elements.Add(new BPMNElement
                {
                    Code = (string)activity.Attribute("Id"),
                    Title = (string)activity.Attribute("Name"),
                    Note = (string)activity.Element(Xpdl + "Description"),
                    BPMNElementType = type,
                    Position = ReadPoint(activity),
                    TitleContent = (string)activity.Attribute("Name")
                });
            }

            foreach (var transition in process.Descendants(Xpdl + "Transition"))
            {
                // Source and Recip hold the activity Ids from From and To; LinePoints gathers
                // every Coordinates under the transition in document order.
                route.Connections.Add(new BPMNConnection
                {
                    Code = (string)transition.Attribute("Id"),
                    Title = (string)transition.Attribute("Name"),
                    Note = (string)transition.Element(Xpdl + "Description"),
                    Source = (string)transition.Attribute("From"),
                    Recip = (string)transition.Attribute("To"),
                    TitleContent = (string)transition.Attribute("Name"),
                    LinePoints = transition.Descendants(Xpdl + "Coordinates").Select(ToPoint).ToList()
                });
            }
        }

        private async Task<DataSet> LoadRouteAsync(DataSource dataSource, string objCode, string routeLink, CancellationToken cancellationToken)
        {
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var cLink = dbAccess.CreateParameter("cLink", routeLink);
            var data = await dbAccess.ExecuteDataSetAsync(dataSource.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.bpms_router_export",
                RouteTables.Length, cancellationToken, cObj, cLink).ConfigureAwait(false);
            // The data set is renamed "bpmn" to match the name used for merged exports and for
            // Read; tables past the fourth keep the names the procedure gave them.
            data.DataSetName = "bpmn";
            for (var i = 0; i < data.Tables.Count && i < RouteTables.Length; i++)
                data.Tables[i].TableName = RouteTables[i];
            return data;
        }

        private static void Write(DataSet route, string file, bool xpdl, string caption)
        {
            if (!xpdl)
            {
                // The schema is written too, so ReadXml gets the column types back when the file
                // is imported.
                route.WriteXml(file, XmlWriteMode.WriteSchema);
                return;
            }

            // One WorkflowProcess per bpms_router row; its activities and transitions are taken
            // from the whole data set, with no filtering by that row.
            var processes = new XElement(Xpdl + "WorkflowProcesses");
            foreach (DataRow router in route.Tables["bpms_router"]?.Rows.Cast<DataRow>() ?? Enumerable.Empty<DataRow>())
            {
                var id = router["guid"]?.ToString();
                // Link-detail rows are matched to a transition by equal objlink_code and become
                // its bend points.
                processes.Add(new XElement(Xpdl + "WorkflowProcess", new XAttribute("Id", id ?? string.Empty), new XAttribute("Name", router["router_name"]?.ToString() ?? string.Empty),
                    new XElement(Xpdl + "Activities", Rows(route, "bpms_object").Select(o => new XElement(Xpdl + "Activity",
                        new XAttribute("Id", o["obj_code"]), new XAttribute("Name", o["obj_name"] ?? string.Empty), new XAttribute("Type", o["obj_type_code"] ?? string.Empty),
                        new XElement(Xpdl + "Description", o["note"] ?? string.Empty),
                        new XElement(Xpdl + "NodeGraphicsInfos", new XElement(Xpdl + "NodeGraphicsInfo",
                            new XElement(Xpdl + "Coordinates", new XAttribute("XCoordinate", o["dXPos"]), new XAttribute("YCoordinate", o["dYPos"]))))))),
                    new XElement(Xpdl + "Transitions", Rows(route, "bpms_object_link").Select(l => new XElement(Xpdl + "Transition",
                        new XAttribute("Id", l["objlink_code"]), new XAttribute("Name", l["objlink_name"] ?? string.Empty),
                        new XAttribute("From", l["objcode_from"]), new XAttribute("To", l["objcode_to"]),
                        new XElement(Xpdl + "ConnectorGraphicsInfos", new XElement(Xpdl + "ConnectorGraphicsInfo",
                            Rows(route, "bpms_object_link_detail").Where(d => Equals(d["objlink_code"], l["objlink_code"]))
                                .Select(d => new XElement(Xpdl + "Coordinates", new XAttribute("XCoordinate", d["dXPos"]), new XAttribute("YCoordinate", d["dYPos"]))))))))));
            }
            // The package takes the caption as its name, empty when null; Save replaces an
            // existing file.
            new XDocument(new XElement(Xpdl + "Package", new XAttribute("Name", caption ?? string.Empty), processes)).Save(file);
        }

        private static IEnumerable<DataRow> Rows(DataSet data, string table)
        {
            // A missing table gives an empty sequence, so Write and Read work when the export
            // returned fewer tables.
            return data.Tables[table]?.Rows.Cast<DataRow>() ?? Enumerable.Empty<DataRow>();
        }

        private DataSet Read(string file, out string routeName)
        {
            var data = new DataSet("bpmn");
            // Any extension other than .xpdl, compared without regard to case, is read as DataSet
            // XML.
            if (!string.Equals(Path.GetExtension(file), ".xpdl", StringComparison.OrdinalIgnoreCase))
            {
                data.ReadXml(file);
                // The route name comes from the first bpms_router row and is null when that table
                // is missing or empty.
                routeName = Rows(data, "bpms_router").Select(r => r["router_name"]?.ToString()).FirstOrDefault();
                return data;
            }

            // XPDL goes through ImportXPDL and is then rebuilt as tables with the export's column
            // names, so the import procedure gets the same shape either way; the list of extra
            // kinds is discarded.
            var route = new BPMNRoute(new BPMNRouteInfo());
            ImportXPDL(route, file, out _);
            routeName = route.RouterInfo.Name;
            var router = data.Tables.Add("bpms_router");
            router.Columns.Add("guid");
            router.Columns.Add("router_name");
            router.Rows.Add(route.RouterInfo.ID, route.RouterInfo.Name);
            var objects = data.Tables.Add("bpms_object");
            objects.Columns.Add("obj_code");
            objects.Columns.Add("obj_name");
            objects.Columns.Add("obj_type_code");
            // Coordinates are double columns; all other columns are added with the default string
            // type.
            objects.Columns.Add("dXPos", typeof(double));
            objects.Columns.Add("dYPos", typeof(double));
            foreach (var element in route.Elements)
                objects.Rows.Add(element.Code, element.Title, element.BPMNElementType.ToString(), element.Position.X, element.Position.Y);
            var links = data.Tables.Add("bpms_object_link");
            links.Columns.Add("objlink_code");
            links.Columns.Add("objlink_name");
            links.Columns.Add("objcode_from");
            links.Columns.Add("objcode_to");
            foreach (var connection in route.Connections)
                links.Rows.Add(connection.Code, connection.Title, connection.Source, connection.Recip);
            return data;
        }

        private static PointF ReadPoint(XElement element)
        {
            var coordinates = element.Descendants(Xpdl + "Coordinates").FirstOrDefault();
            // No Coordinates element gives PointF.Empty, i.e. (0, 0).
            return coordinates == null ? PointF.Empty : ToPoint(coordinates);
        }

        private static PointF ToPoint(XElement coordinates)
        {
            // The invariant culture makes "12.5" parse the same on any locale; a missing attribute
            // reads as 0, and unparsable text throws FormatException, which on import becomes that
            // file's failure.
            return new PointF(float.Parse((string)coordinates.Attribute("XCoordinate") ?? "0", CultureInfo.InvariantCulture),
                float.Parse((string)coordinates.Attribute("YCoordinate") ?? "0", CultureInfo.InvariantCulture));
        }
    }
}
