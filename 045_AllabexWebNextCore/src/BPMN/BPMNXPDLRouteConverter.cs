/*
 * Writes an in-memory BPMNRoute into the four bpms_* tables of an existing DataSet, replacing
 * their rows. It adds one router header row, one row per element, one row per connection, and one
 * detail row per connection line point. Only rows are touched; the tables and their named columns
 * must already exist in the DataSet. Each detail row carries its connection's code in
 * objlink_code, which ties it to the connection row.
 */
#nullable disable
using Allabex.Core.DomainObjects;
using System.Data;
using System.Linq;

namespace Allabex.WebNext.Core.BPMN;

 public class BPMNXPDLRouteConverter
    {
        static public void FillOutcome(BPMNRoute route, DataSet ds)
        {
            var tableRouter = ds.Tables["bpms_router"];
            var tableObject = ds.Tables["bpms_object"];
            var tableObjectLink = ds.Tables["bpms_object_link"];
            var tableObjectLinkDetail = ds.Tables["bpms_object_link_detail"];

            // Each named table must exist in ds. All four are emptied first so the DataSet ends up
            // holding only this route.
            tableRouter.Rows.Clear();
            tableObject.Rows.Clear();
            tableObjectLink.Rows.Clear();
            tableObjectLinkDetail.Rows.Clear();

            FillHeadTable(route.RouterInfo, tableRouter);
            FillElementsTable(route.Elements, tableObject);
            FillConnectionsTable(route.Connections, tableObjectLink, tableObjectLinkDetail);
        }

        static private void FillHeadTable(BPMNRouteInfo routeInfo, DataTable table)
        {
            var row = table.NewRow();

            row["scale"] = routeInfo.Scale;
            row["router_name"] = routeInfo.SName ?? (object)routeInfo.Name; // если нет сокращенного имени, то полное
            // The guid column takes the route's ID.
            row["guid"] = routeInfo.ID;
            table.Rows.Add(row);
        }

        static private void FillElementsTable(System.Collections.Generic.List<BPMNElement> elements, DataTable table)
        {
            foreach (var item in elements)
            {
                var row = table.NewRow();

                row["obj_name"] = item.Title;
                row["note"] = item.Note;
                row["dXPos"] = item.Position.X;
                row["dYPos"] = item.Position.Y;
                // The element type is written twice: the value itself into type and its name text
                // into obj_type_code.
                row["type"] = item.BPMNElementType;
                row["obj_type_code"] = item.BPMNElementType.ToString();

                row["obj_code"] = item.Code;

                // web
                row["lbl_title"] = item.TitleContent;
                row["lbl_dwidth"] = item.TitleSize.Width;
                row["lbl_dheight"] = item.TitleSize.Height;
                row["lbl_dxpos"] = item.TitlePosition.X;
                row["lbl_dypos"] = item.TitlePosition.Y;

                table.Rows.Add(row);
            }
        }

        static private void FillConnectionsTable(System.Collections.Generic.List<BPMNConnection> connections, DataTable connectionsTable, DataTable detailsTable)
        {
            foreach (var item in connections)
            {
                var LinePoints = item.LinePoints;

                var row = connectionsTable.NewRow();

                row["objlink_name"] = item.Title;
                row["note"] = item.Note;
                row["objcode_from"] = item.Source;
                row["objcode_to"] = item.Recip;
                // ConnectPoint is not a position here. Its X goes to out_point and its Y to
                // in_point.
                row["out_point"] = item.ConnectPoint.X;
                row["in_point"] = item.ConnectPoint.Y;


                // web
                row["lbl_title"] = item.TitleContent;
                row["lbl_dwidth"] = item.TitleSize.Width;
                row["lbl_dheight"] = item.TitleSize.Height;
                row["lbl_dxpos"] = item.TitlePosition.X;
                row["objlink_code"] = item.Code;
                row["lbl_dypos"] = item.TitlePosition.Y;
                connectionsTable.Rows.Add(row);

                // A connection with null or empty LinePoints gets only its main row and no detail
                // rows.
                if (LinePoints == null || LinePoints.Count <= 0)
                    continue;

                for (var i = 0; i < LinePoints.Count; i++)
                {
                    var pt = LinePoints[i];

                    var rowDetail = detailsTable.NewRow();
                    rowDetail["objlink_code"] = item.Code;
                    // orders is the zero-based index that keeps the point sequence. For example,
                    // three points give detail rows with orders 0, 1 and 2, all sharing the
                    // connection's code.
                    rowDetail["orders"] = i;
                    rowDetail["dXPos"] = pt.X;
                    rowDetail["dYPos"] = pt.Y;

                    detailsTable.Rows.Add(rowDetail);
                }

            }
        }
    }
