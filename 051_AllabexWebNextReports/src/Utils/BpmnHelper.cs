/*
 * Converts a BPMN route received as DTOs into the BPMNRoute domain object. GetRoute copies the
 * header fields, then turns each loosely typed element dictionary into a BPMNElement. Each element
 * gets four DataTables, built from the flat state, action, performer and schedule lists by
 * matching each row's obj_code to the element's code. Connections are built the same way, and
 * their state table is matched on source and target codes. The private builders hold no state of
 * their own and only read the DTO lists, so each call produces fresh tables.
 */
using System.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.BPMS;
using Allabex.Reports.Client;
using Allabex.Reports.DomainObjects.Section;
using Allabex.Utilities;
using Allabex.WebNext.Reports.Dto.BPMNReport;

namespace Allabex.WebNext.Reports.Utils
{
    public static class BpmnHelper
    {
        /// <summary>
        /// Each element scans the full state, action, performer and schedule lists once, and each
        /// connection scans the whole state-connection list, so the work grows with items times
        /// rows. Rows whose code matches no element are dropped without notice.
        /// </summary>
        public static BPMNRoute GetRoute(BpmnRouteInfoDto routeInfoDto, BpmnRouteDataDto routeDataDto)
        {
            var route = new BPMNRouteInfo
            {
                Link = routeInfoDto.Link,
                Code = routeInfoDto.Code,
                Name = routeInfoDto.Name,
                SName = routeInfoDto.SName,
                Note = routeInfoDto.Note,
                Day = routeInfoDto.Day,
                Hour = routeInfoDto.Hour,
                Minute = routeInfoDto.Minute,
            };
            var result = new BPMNRoute(route);

            foreach (var element in routeDataDto.Elements)
            {
                // An element that is not a Dictionary<string, object> is treated as an empty one.
                // It still yields a BPMNElement, with empty Code, Note, Title and PairCode and an
                // Order of 0, rather than failing.
                var dict = element as Dictionary<string, object> ?? [];

                var resultElement = new BPMNElement
                {
                    ElementProperty = new()
                    {
                        PairCode = dict.GetValueOrDefault("obj_code_pair")?.ToString() ?? "",
                        Order = dict.GetValueOrDefault("order") is { } order ? Allabex.Utilities.Utils.ConvertToInt(order) : 0,
                    },
                    BPMNElementType = EnumUtils.ConvertToEnum<BPMNElementType>(dict.GetValueOrDefault("obj_type_code")?.ToString()),
                    Note = dict.GetValueOrDefault("note")?.ToString() ?? "",
                    Code = dict.GetValueOrDefault("obj_code")?.ToString() ?? "",
                    Title = dict.GetValueOrDefault("obj_name")?.ToString() ?? "",
                };

                // The child tables are filtered by the already defaulted Code, so an element
                // without obj_code receives the rows whose obj_code prints as an empty string.
                resultElement.StateTable = GetStateTable(resultElement.Code, routeDataDto.States);
                resultElement.ActionTable = GetActionTable(resultElement.Code, routeDataDto.Actions);
                resultElement.PerformerTable = GetPerformerTable(resultElement.Code, routeDataDto.Performers);
                resultElement.TimerSchedule = GetTimerScheduleTable(resultElement.Code, routeDataDto.Schedules);

                result.Elements.Add(resultElement);
            }

            foreach (var connection in routeDataDto.Connections)
            {
                // Unlike elements, connections read their keys through the indexer, so a row that
                // lacks objlink_code, objcode_from or objcode_to throws KeyNotFoundException.
                var resultConnection = new BPMNConnection
                {
                    Code = connection["objlink_code"].ToString()!,
                    Source = connection["objcode_from"].ToString()!,
                    Recip = connection["objcode_to"].ToString()!,
                };

                // State rows are matched on the Source and Recip pair rather than on the
                // connection Code, so two connections that both run from A to B each receive every
                // A-to-B state row.
                resultConnection.StateConnTable = GetStateConnTable(resultConnection, routeDataDto.StatConnections);

                result.Connections.Add(resultConnection);
            }

            return result;
        }

        /// <summary>
        /// The obj_code filter compares ToString() output ordinally, so a row whose obj_code is the
        /// number 7 matches the element code "7".
        /// </summary>
        private static DataTable GetStateTable(string code, List<Dictionary<string, object>> states)
        {
            DataTable stateTable = new();

            stateTable.Columns.Add("status_action_name", typeof(string));
            stateTable.Columns.Add("status_name", typeof(string));
            stateTable.Columns.Add("status_code", typeof(string));
            stateTable.Columns.Add("rule_name", typeof(string));
            stateTable.Columns.Add("rule_var", typeof(string));

            foreach (var state in states)
            {
                // Every state row must carry obj_code and all five copied keys, because the
                // dictionary indexer throws KeyNotFoundException for a missing one.
                if (state["obj_code"].ToString() != code)
                    continue;

                DataRow row = stateTable.NewRow();

                row["status_action_name"] = state["status_action_name"];
                row["status_name"] = state["status_name"];
                row["status_code"] = state["status_code"];
                row["rule_name"] = state["rule_name"];
                row["rule_var"] = state["rule_var"];

                stateTable.Rows.Add(row);
            }

            return stateTable;
        }

        private static DataTable GetActionTable(string code, List<Dictionary<string, object>> actions)
        {
            DataTable actionTable = new();

            actionTable.Columns.Add("action_stat", typeof(string));
            actionTable.Columns.Add("action_name", typeof(string));
            actionTable.Columns.Add("status_code", typeof(string));

            foreach (var action in actions)
            {
                if (action["obj_code"].ToString() != code)
                    continue;

                DataRow row = actionTable.NewRow();

                row["action_stat"] = action["action_stat"];
                row["action_name"] = action["action_name"];
                row["status_code"] = action["status_code"];

                actionTable.Rows.Add(row);
            }

            return actionTable;
        }

        /// <summary>
        /// Each matching performer adds one row holding only its division_name, and duplicate names
        /// are kept.
        /// </summary>
        private static DataTable GetPerformerTable(string code, List<Dictionary<string, object>> performers)
        {
            DataTable performerTable = new();

            performerTable.Columns.Add("division_name", typeof(string));

            foreach (var performer in performers)
            {
                if (performer["obj_code"].ToString() != code)
                    continue;

                DataRow row = performerTable.NewRow();

                row["division_name"] = performer["division_name"];

                performerTable.Rows.Add(row);
            }

            return performerTable;
        }

        /// <summary>
        /// Four of these columns are typed int, so each copied value must be convertible to its
        /// column's type, or the DataRow assignment throws ArgumentException.
        /// </summary>
        private static DataTable GetTimerScheduleTable(string code, List<Dictionary<string, object>> schedules)
        {
            DataTable scheduleTable = new();

            scheduleTable.Columns.Add("delay_type", typeof(int));
            scheduleTable.Columns.Add("cdelay_type", typeof(string));
            scheduleTable.Columns.Add("delay_day", typeof(int));
            scheduleTable.Columns.Add("delay_hour", typeof(int));
            scheduleTable.Columns.Add("delay_minute", typeof(int));
            scheduleTable.Columns.Add("type_schedule", typeof(int));
            scheduleTable.Columns.Add("sched_name", typeof(string));

            foreach (var schedule in schedules)
            {
                if (schedule["obj_code"].ToString() != code)
                    continue;

                DataRow row = scheduleTable.NewRow();

                row["delay_type"] = schedule["delay_type"];
                row["cdelay_type"] = schedule["cdelay_type"];
                row["delay_day"] = schedule["delay_day"];
                row["delay_hour"] = schedule["delay_hour"];
                row["delay_minute"] = schedule["delay_minute"];
                row["type_schedule"] = schedule["type_schedule"];
                row["sched_name"] = schedule["sched_name"];

                scheduleTable.Rows.Add(row);
            }

            return scheduleTable;
        }

        /// <summary>
        /// Takes the whole BPMNConnection so that it can match on both endpoint codes. Every
        /// state-connection row must contain both the objcode_from and objcode_to keys.
        /// </summary>
        private static DataTable GetStateConnTable(BPMNConnection connection, List<Dictionary<string, object>> stateConnections)
        {
            DataTable stateConnTable = new();

            stateConnTable.Columns.Add("status_code", typeof(string));
            stateConnTable.Columns.Add("status_name", typeof(string));
            stateConnTable.Columns.Add("rule_name", typeof(string));
            stateConnTable.Columns.Add("rule_var", typeof(string));

            foreach (var stateConnection in stateConnections)
            {
                if (stateConnection["objcode_from"].ToString() != connection.Source ||
                    stateConnection["objcode_to"].ToString() != connection.Recip)
                    continue;

                DataRow row = stateConnTable.NewRow();

                row["status_code"] = stateConnection["status_code"];
                row["status_name"] = stateConnection["status_name"];
                row["rule_name"] = stateConnection["rule_name"];
                row["rule_var"] = stateConnection["rule_var"];

                stateConnTable.Rows.Add(row);
            }

            return stateConnTable;
        }
    }
}
