/*
 * Collects the string names the BPMN code uses to address a route data set. Each region opens with
 * a constant equal to the region's own name, the way BPMNDataPreparer uses BPMS_ROUTER as a
 * DataTable name. The constants after it are of the kind BPMNDataPreparer uses as column names,
 * such as BPMS_ROUTER_LINK. A column name only counts inside its own table, so strings such as
 * "orders" or "lbl_title" recur under several constants, and the constant from the matching region
 * is the one to use.
 */
namespace Allabex.WebNext.Core.BPMN;

public class BPMNConstant
{

    /// <summary>
    /// Same string as BPMS_ROUTER_LINK, BPMS_SCHEDULES_LINK, BPMS_T_OBJECT_EVENTS_LINK and
    /// BPMS_WDT_ROUTER_LINK, so it names the link column in any of those tables without tying the
    /// calling code to one region.
    /// </summary>
    public const string LINK = "link";

    #region Маршрут

    #region bpms_router

    /// <summary>
    /// BPMNDataPreparer reads this table from the outcome's DataSet and treats row 0 as the route
    /// head. If the table is missing or has no rows, its link, guid and system-route logic does
    /// nothing.
    /// </summary>
    public const string BPMS_ROUTER = "bpms_router";
    /// <summary>
    /// BPMNDataPreparer.PrepareOutcome writes a new Guid string here whenever the identifier's Link
    /// parses below zero, for example "-1000" after a copy. It does not check Columns.Contains
    /// first, so the table must carry this column for new routes, because the DataRow indexer
    /// throws on an unknown column name.
    /// </summary>
    public const string BPMS_ROUTER_GUID = "guid";
    /// <summary>
    /// Read after a save to refresh the identifier's and outcome's Link, and written by
    /// SetOutcomeLink. Both paths check Columns.Contains first, so a table without this column
    /// simply skips them.
    /// </summary>
    public const string BPMS_ROUTER_LINK = "link";
    /// <summary>
    /// IsSystemRoute upper-cases this value and tests for the "SYS_" prefix. So "sys_main" on a
    /// route with Link "12" counts as a system route, while the same code with Link "-1000" does
    /// not.
    /// </summary>
    public const string BPMS_ROUTER_CODE = "router_code";
    public const string BPMS_ROUTER_NAME = "router_name";
    /// <summary>
    /// The value is plural "orders" although the constant name is singular. It is the same string
    /// as BPMS_OBJECT_ORDERS and the other *_ORDERS constants, each meant for its own table.
    /// </summary>
    public const string BPMS_ROUTER_ORDER = "orders";
    public const string BPMS_ROUTER_NOTE = "desc_note";
    public const string BPMS_ROUTER_ISTEMPLATE = "is_template";
    /// <summary>
    /// Day, hour and minute are kept as three separate columns. The same split recurs in
    /// bpms_object (obj_day, obj_hour, obj_minute), in the three timer spans and in the schedule
    /// delay columns.
    /// </summary>
    public const string BPMS_ROUTER_DAY = "router_day";
    public const string BPMS_ROUTER_HOUR = "router_hour";
    public const string BPMS_ROUTER_MINUTE = "router_minute";
    public const string BPMS_ROUTER_SCALE = "scale";
    public const string BPMS_ROUTER_START_NEW_DOC = "start_new_doc";
    public const string BPMS_ROUTER_REPEAT = "router_repeat";

    #endregion

    #region bpms_object

    /// <summary>
    /// The obj_code value of BPMS_OBJECT_CODE reappears as the obj_code constant of the executer,
    /// status out, action out, action rule out, timer, timer action, status out conf, schedules,
    /// events and wdt object regions.
    /// </summary>
    public const string BPMS_OBJECT = "bpms_object";
    public const string BPMS_OBJECT_CODE = "obj_code";
    public const string BPMS_OBJECT_NAME = "obj_name";
    public const string BPMS_OBJECT_NOTE = "note";
    /// <summary>
    /// type and obj_type_code are two different columns in this table; the wdt object region has
    /// only obj_type_code.
    /// </summary>
    public const string BPMS_OBJECT_TYPE = "type";
    public const string BPMS_OBJECT_TYPE_CODE = "obj_type_code";
    public const string BPMS_OBJECT_DAY = "obj_day";
    public const string BPMS_OBJECT_HOUR = "obj_hour";
    public const string BPMS_OBJECT_MINUTE = "obj_minute";
    /// <summary>
    /// These four values use mixed case ("dXPos", "dYPos", "dWidth", "dHeight"), while the wdt
    /// object region spells its XPOS, YPOS, WIDTH and HEIGHT values in lower case. Reusing a
    /// constant from one region in code for the other therefore changes the exact string.
    /// </summary>
    public const string BPMS_OBJECT_XPOS = "dXPos";
    public const string BPMS_OBJECT_YPOS = "dYPos";
    public const string BPMS_OBJECT_WIDTH = "dWidth";
    public const string BPMS_OBJECT_HEIGHT = "dHeight";
    /// <summary>
    /// The five lbl_ values equal those of bpms_object_link and of both wdt object regions, so the
    /// label constants of these regions resolve to the same strings.
    /// </summary>
    public const string BPMS_OBJECT_LABEL = "lbl_title";
    public const string BPMS_OBJECT_LABEL_X = "lbl_dxpos";
    public const string BPMS_OBJECT_LABEL_Y = "lbl_dypos";
    public const string BPMS_OBJECT_LABEL_WIDTH = "lbl_dwidth";
    public const string BPMS_OBJECT_LABEL_HEIGHT = "lbl_dheight";
    public const string BPMS_OBJECT_NOT_DEL = "not_del";
    /// <summary>
    /// subrouter comes with _code and _name companion columns, and outrouter and division below
    /// follow the same base, code and name pattern.
    /// </summary>
    public const string BPMS_OBJECT_SUBROUTER = "subrouter";
    public const string BPMS_OBJECT_SUBROUTER_CODE = "subrouter_code";
    public const string BPMS_OBJECT_SUBROUTER_NAME = "subrouter_name";
    /// <summary>
    /// The _pair and _out suffixed obj_code and obj_name columns live in the same table as obj_code
    /// and obj_name themselves, so the suffix alone keeps them apart.
    /// </summary>
    public const string BPMS_OBJECT_PAIR_CODE = "obj_code_pair";
    public const string BPMS_OBJECT_PAIR_NAME = "obj_name_pair";
    public const string BPMS_OBJECT_PROP_STAT = "prop_stat";
    public const string BPMS_OBJECT_OUTROUTER = "outrouter";
    public const string BPMS_OBJECT_OUTROUTER_CODE = "outrouter_code";
    public const string BPMS_OBJECT_OUTROUTER_NAME = "outrouter_name";
    public const string BPMS_OBJECT_OUT_OBJECT = "out_object";
    public const string BPMS_OBJECT_OBJ_CODE_OUT = "obj_code_out";
    public const string BPMS_OBJECT_OBJ_NAME_OUT = "obj_name_out";
    public const string BPMS_OBJECT_DOC_READ_ONLY = "doc_read_only";
    public const string BPMS_OBJECT_ORDERS = "orders";
    public const string BPMS_OBJECT_SHOW_DRAFT = "show_draft";
    public const string BPMS_OBJECT_NOT_SHOW_PTZ = "not_show_ptz";
    public const string BPMS_OBJECT_ALLOW_DELETE = "allow_del";
    public const string BPMS_OBJECT_DEL_HISTORY = "del_history";
    public const string BPMS_OBJECT_MARK_STAT = "mark_stat";
    public const string BPMS_OBJECT_DEADLINE = "deadline_type";
    public const string BPMS_OBJECT_CDEADLINE = "сdeadline_type";

    #endregion

    #region bpms_object_link

    /// <summary>
    /// objcode_from and objcode_to carry the same strings as the condition region's OBJ_FROM and
    /// OBJ_TO and as the wdt link region's FROM and TO.
    /// </summary>
    public const string BPMS_OBJECT_LINK = "bpms_object_link";
    public const string BPMS_OBJECT_LINK_CODE = "objlink_code";
    public const string BPMS_OBJECT_LINK_NAME = "objlink_name";
    public const string BPMS_OBJECT_LINK_NOTE = "note";
    public const string BPMS_OBJECT_LINK_FROM = "objcode_from";
    public const string BPMS_OBJECT_LINK_TO = "objcode_to";
    /// <summary>
    /// in_point and out_point sit beside the from and to object codes, and the wdt link region
    /// repeats both names.
    /// </summary>
    public const string BPMS_OBJECT_LINK_IN_POINT = "in_point";
    public const string BPMS_OBJECT_LINK_OUT_POINT = "out_point";
    /// <summary>
    /// The endpoint columns add _from and _to to the dXPos and dYPos spelling of bpms_object and
    /// keep its mixed case.
    /// </summary>
    public const string BPMS_OBJECT_LINK_XPOS_FROM = "dXPos_from";
    public const string BPMS_OBJECT_LINK_YPOS_FROM = "dYPos_from";
    public const string BPMS_OBJECT_LINK_XPOS_TO = "dXPos_to";
    public const string BPMS_OBJECT_LINK_YPOS_TO = "dYPos_to";
    public const string BPMS_OBJECT_LINK_LABEL = "lbl_title";
    public const string BPMS_OBJECT_LINK_LABEL_X = "lbl_dxpos";
    public const string BPMS_OBJECT_LINK_LABEL_Y = "lbl_dypos";
    public const string BPMS_OBJECT_LINK_LABEL_WIDTH = "lbl_dwidth";
    public const string BPMS_OBJECT_LINK_LABEL_HEIGHT = "lbl_dheight";

    #endregion

    #region bpms_object_link_detail

    /// <summary>
    /// The link detail table reuses objlink_code, the same string as BPMS_OBJECT_LINK_CODE,
    /// together with dXPos, dYPos, orders and fix_draw. The wdt link detail region repeats these
    /// five column values.
    /// </summary>
    public const string BPMS_OBJECT_LINK_DETAIL = "bpms_object_link_detail";
    public const string BPMS_OBJECT_LINK_DETAIL_CODE = "objlink_code";
    public const string BPMS_OBJECT_LINK_DETAIL_XPOS = "dXPos";
    public const string BPMS_OBJECT_LINK_DETAIL_YPOS = "dYPos";
    public const string BPMS_OBJECT_LINK_DETAIL_ORDERS = "orders";
    public const string BPMS_OBJECT_LINK_DETAIL_FIX_DRAW = "fix_draw";

    #endregion

    #region bpms_t_object_executer

    /// <summary>
    /// The value keeps the t_ of bpms_t_object_executer while the constant name drops it.
    /// BPMS_COMPLEX likewise drops t_wdt, so match constants to table names by their string, not by
    /// their name.
    /// </summary>
    public const string BPMS_OBJECT_EXECUTER = "bpms_t_object_executer";
    public const string BPMS_OBJECT_EXECUTER_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_EXECUTER_DIVISION = "division";
    public const string BPMS_OBJECT_EXECUTER_DIVISION_CODE = "division_code";
    public const string BPMS_OBJECT_EXECUTER_DIVISION_NAME = "division_name";
    public const string BPMS_OBJECT_EXECUTER_EXECUTER = "executer";
    public const string BPMS_OBJECT_EXECUTER_EXECUTER_NAME = "executer_name";
    public const string BPMS_OBJECT_EXECUTER_STATE_TYPE = "state_type";
    public const string BPMS_OBJECT_EXECUTER_STATE_LOAD = "state_load";
    /// <summary>
    /// exec_rule with rule_code, rule_name and rule_var, and exec_action with action_var,
    /// action_code and action_name, form column sets that the condition, status, action and rule
    /// output regions repeat in part.
    /// </summary>
    public const string BPMS_OBJECT_EXECUTER_EXEC_RULE = "exec_rule";
    public const string BPMS_OBJECT_EXECUTER_RULE_CODE = "rule_code";
    public const string BPMS_OBJECT_EXECUTER_RULE_NAME = "rule_name";
    public const string BPMS_OBJECT_EXECUTER_RULE_VAR = "rule_var";
    public const string BPMS_OBJECT_EXECUTER_EXEC_ACTION = "exec_action";
    public const string BPMS_OBJECT_EXECUTER_ACTION_VAR = "action_var";
    public const string BPMS_OBJECT_EXECUTER_ACTION_CODE = "action_code";
    public const string BPMS_OBJECT_EXECUTER_ACTION_NAME = "action_name";
    public const string BPMS_OBJECT_EXECUTER_PROP_STAT = "prop_stat";
    public const string BPMS_OBJECT_EXECUTER_ORDERS = "orders";

    #endregion

    #region bpms_object_link_cond

    /// <summary>
    /// The condition table has objcode_from and objcode_to but no objlink_code constant. It pairs a
    /// status set (step_status, status_code, status_name) with a rule set (step_rule, rule_code,
    /// rule_name, rule_var).
    /// </summary>
    public const string BPMS_OBJECT_LINK_COND = "bpms_object_link_cond";
    public const string BPMS_OBJECT_LINK_COND_OBJ_FROM = "objcode_from";
    public const string BPMS_OBJECT_LINK_COND_OBJ_TO = "objcode_to";
    public const string BPMS_OBJECT_LINK_COND_STATUS_CODE = "status_code";
    public const string BPMS_OBJECT_LINK_COND_STATUS_NAME = "status_name";
    public const string BPMS_OBJECT_LINK_COND_STEP_STATUS = "step_status";
    public const string BPMS_OBJECT_LINK_COND_RULE_CODE = "rule_code";
    public const string BPMS_OBJECT_LINK_COND_RULE_NAME = "rule_name";
    public const string BPMS_OBJECT_LINK_COND_RULE_VAR = "rule_var";
    public const string BPMS_OBJECT_LINK_COND_STEP_RULE = "step_rule";

    #endregion

    #region bpms_object_status_out

    public const string BPMS_OBJECT_STATUS_OUT = "bpms_object_status_out";
    public const string BPMS_OBJECT_STATUS_OUT_CHECKED = "checked";
    public const string BPMS_OBJECT_STATUS_OUT_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_STATUS_OUT_STATUS_CODE = "status_code";
    public const string BPMS_OBJECT_STATUS_OUT_STATUS_NAME = "status_name";
    public const string BPMS_OBJECT_STATUS_OUT_STEP_STATUS = "step_status";
    /// <summary>
    /// Four is_ columns (is_success, is_sel_exec, is_sel_deadline, is_add_confirm) sit beside the
    /// checked, status, rule and division columns of the same table.
    /// </summary>
    public const string BPMS_OBJECT_STATUS_OUT_IS_SUCCESS = "is_success";
    public const string BPMS_OBJECT_STATUS_OUT_IS_SEL_EXEC = "is_sel_exec";
    public const string BPMS_OBJECT_STATUS_OUT_IS_SEL_DEADLINE = "is_sel_deadline";
    public const string BPMS_OBJECT_STATUS_OUT_IS_ADD_CONFIRM = "is_add_confirm";
    public const string BPMS_OBJECT_STATUS_OUT_STEP_RULE = "step_rule";
    public const string BPMS_OBJECT_STATUS_OUT_RULE_CODE = "rule_code";
    public const string BPMS_OBJECT_STATUS_OUT_RULE_NAME = "rule_name";
    public const string BPMS_OBJECT_STATUS_OUT_RULE_VAR = "rule_var";
    public const string BPMS_OBJECT_STATUS_OUT_DIVISION = "division";
    public const string BPMS_OBJECT_STATUS_OUT_DIVISION_CODE = "division_code";
    public const string BPMS_OBJECT_STATUS_OUT_DIVISION_NAME = "division_name";
    public const string BPMS_OBJECT_STATUS_OUT_ORDERS = "orders";

    #endregion

    #region bpms_object_action_out

    /// <summary>
    /// type, orders and obj_code here are the same strings as BPMS_OBJECT_TYPE, BPMS_OBJECT_ORDERS
    /// and BPMS_OBJECT_CODE, but they address columns of bpms_object_action_out.
    /// </summary>
    public const string BPMS_OBJECT_ACTION_OUT = "bpms_object_action_out";
    public const string BPMS_OBJECT_ACTION_OUT_TYPE = "type";
    public const string BPMS_OBJECT_ACTION_OUT_ORDERS = "orders";
    public const string BPMS_OBJECT_ACTION_OUT_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_ACTION_OUT_STATUS_CODE = "status_code";
    public const string BPMS_OBJECT_ACTION_OUT_STATUS_NAME = "status_name";
    public const string BPMS_OBJECT_ACTION_OUT_ACTION_CODE = "action_code";
    public const string BPMS_OBJECT_ACTION_OUT_ACTION_NAME = "action_name";
    public const string BPMS_OBJECT_ACTION_OUT_ACTION_STAT = "action_stat";
    public const string BPMS_OBJECT_ACTION_OUT_ACTION_VAR = "action_var";
    public const string BPMS_OBJECT_ACTION_OUT_STEP_STATUS = "step_status";
    public const string BPMS_OBJECT_ACTION_OUT_STEP_ACTION = "step_action";

    #endregion

    #region bpms_object_action_rule_out

    /// <summary>
    /// Rows of this table combine step_status with status_code, step_action with action_code, and
    /// action_rule with the rule_code, rule_name and rule_var set.
    /// </summary>
    public const string BPMS_OBJECT_ACTION_RULE_OUT = "bpms_object_action_rule_out";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_STEP_STATUS = "step_status";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_STATUS_CODE = "status_code";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_STEP_ACTION = "step_action";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_ACTION_CODE = "action_code";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_ACTION_RULE = "action_rule";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_RULE_CODE = "rule_code";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_RULE_NAME = "rule_name";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_RULE_VAR = "rule_var";
    public const string BPMS_OBJECT_ACTION_RULE_OUT_ORDERS = "orders";

    #endregion

    #region bpms_object_timer

    /// <summary>
    /// Three span groups, start_span_, timer_span_ and end_span_, are each split into day, hour and
    /// minute, alongside start_type and start_date.
    /// </summary>
    public const string BPMS_OBJECT_TIMER = "bpms_object_timer";
    public const string BPMS_OBJECT_TIMER_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_TIMER_OBJ_LINK = "obj_link";
    public const string BPMS_OBJECT_TIMER_START_TYPE = "start_type";
    public const string BPMS_OBJECT_TIMER_START_DATE = "start_date";
    public const string BPMS_OBJECT_TIMER_START_SPAN_DAY = "start_span_day";
    public const string BPMS_OBJECT_TIMER_START_SPAN_HOUR = "start_span_hour";
    public const string BPMS_OBJECT_TIMER_START_SPAN_MINUTE = "start_span_minute";
    public const string BPMS_OBJECT_TIMER_TIMER_SPAN_DAY = "timer_span_day";
    public const string BPMS_OBJECT_TIMER_TIMER_SPAN_HOUR = "timer_span_hour";
    public const string BPMS_OBJECT_TIMER_TIMER_SPAN_MINUTE = "timer_span_minute";
    public const string BPMS_OBJECT_TIMER_END_SPAN_DAY = "end_span_day";
    public const string BPMS_OBJECT_TIMER_END_SPAN_HOUR = "end_span_hour";
    public const string BPMS_OBJECT_TIMER_END_SPAN_MINUTE = "end_span_minute";
    public const string BPMS_OBJECT_TIMER_TIMER_ACTION = "timer_action";
    public const string BPMS_OBJECT_TIMER_ACTION_CODE = "action_code";
    public const string BPMS_OBJECT_TIMER_ACTION_NAME = "action_name";

    #endregion

    #region bpms_object_timer_action

    /// <summary>
    /// obj_code, obj_link, timer_action, action_code and action_name equal the timer region's
    /// values. type_event is the only column name not found there.
    /// </summary>
    public const string BPMS_OBJECT_TIMER_ACTION = "bpms_object_timer_action";
    public const string BPMS_OBJECT_TIMER_ACTION_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_TIMER_ACTION_OBJ_LINK = "obj_link";
    public const string BPMS_OBJECT_TIMER_ACTION_TYPE_EVENT = "type_event";
    public const string BPMS_OBJECT_TIMER_ACTION_TIMER_ACTION = "timer_action";
    public const string BPMS_OBJECT_TIMER_ACTION_ACTION_CODE = "action_code";
    public const string BPMS_OBJECT_TIMER_ACTION_ACTION_NAME = "action_name";

    #endregion

    #region bpms_object_status_out_conf

    /// <summary>
    /// Each status appears twice within this one table: once with the _out suffix (step_status_out,
    /// status_code_out, status_name_out) and once plain (step_status, status_code, status_name).
    /// </summary>
    public const string BPMS_OBJECT_STATUS_OUT_CONF = "bpms_object_status_out_conf";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_OBJ_CODE = "obj_code";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_STEP_STATUS_OUT = "step_status_out";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_STATUS_CODE_OUT = "status_code_out";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_STATUS_NAME_OUT = "status_name_out";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_STEP_STATUS = "step_status";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_STATUS_CODE = "status_code";
    public const string BPMS_OBJECT_STATUS_OUT_CONF_STATUS_NAME = "status_name";

    #endregion

    #region bpms_schedules

    /// <summary>
    /// bpms_object is a column name here, so BPMS_SCHEDULES_BPMS_OBJECT, BPMS_WDT_OBJECT_OBJECT and
    /// BPMS_COMPLEX_OBJECT equal the table name BPMS_OBJECT in value only.
    /// </summary>
    public const string BPMS_SCHEDULES = "bpms_schedules";
    public const string BPMS_SCHEDULES_LINK = "link";
    public const string BPMS_SCHEDULES_BPMS_OBJECT = "bpms_object";
    public const string BPMS_SCHEDULES_TYPE_SCHEDULE = "type_schedule";
    public const string BPMS_SCHEDULES_OBJ_CODE = "obj_code";
    public const string BPMS_SCHEDULES_FREQ_TYPE = "freq_type";
    public const string BPMS_SCHEDULES_FREQ_INTERVAL = "freq_interval";
    public const string BPMS_SCHEDULES_FREQ_SUBDAY_TYPE = "freq_subday_type";
    public const string BPMS_SCHEDULES_FREQ_SUBDAY_INTERVAL = "freq_subday_interval";
    public const string BPMS_SCHEDULES_FREQ_RELATIVE_INTERVAL = "freq_relative_interval";
    public const string BPMS_SCHEDULES_FREQ_RECURRENCE_FACTOR = "freq_recurrence_factor";
    public const string BPMS_SCHEDULES_ACTIVE_START_DATE = "active_start_date";
    public const string BPMS_SCHEDULES_ACTIVE_START_TIME = "active_start_time";
    public const string BPMS_SCHEDULES_ACTIVE_END_DATE = "active_end_date";
    public const string BPMS_SCHEDULES_ACTIVE_END_TIME = "active_end_time";
    public const string BPMS_SCHEDULES_SСHED_NAME = "sched_name";
    /// <summary>
    /// The delay is held both as delay_time and as separate delay_day, delay_hour and delay_minute
    /// columns.
    /// </summary>
    public const string BPMS_SCHEDULES_DELAY_TIME = "delay_time";
    public const string BPMS_SCHEDULES_DELAY_DAY = "delay_day";
    public const string BPMS_SCHEDULES_DELAY_HOUR = "delay_hour";
    public const string BPMS_SCHEDULES_DELAY_MINUTE = "delay_minute";

    #endregion

    #region bpms_t_object_events
    
    /// <summary>
    /// The events table carries its own guid and link columns, with the same strings as
    /// bpms_router's GUID and LINK constants.
    /// </summary>
    public const string BPMS_T_OBJECT_EVENTS = "bpms_t_object_events";
    public const string BPMS_T_OBJECT_EVENTS_LINK = "link";
    public const string BPMS_T_OBJECT_EVENTS_OBJ_CODE = "obj_code";
    public const string BPMS_T_OBJECT_EVENTS_ROUTER_EVENT = "router_event";
    public const string BPMS_T_OBJECT_EVENTS_ROUTER_EVENT_CODE = "router_event_code";
    public const string BPMS_T_OBJECT_EVENTS_ROUTER_EVENT_NAME = "router_event_name";
    public const string BPMS_T_OBJECT_EVENTS_STEP_ACTION = "step_action";
    public const string BPMS_T_OBJECT_EVENTS_ACTION_CODE = "action_code";
    public const string BPMS_T_OBJECT_EVENTS_ACTION_NAME = "action_name";
    public const string BPMS_T_OBJECT_EVENTS_ORDERS = "orders";
    public const string BPMS_T_OBJECT_EVENTS_TYPE = "type";
    public const string BPMS_T_OBJECT_EVENTS_GUID = "guid";

    #endregion

    #endregion

    #region Маршрутный лист

    #region bpms_wdt_router

    /// <summary>
    /// Here the code and name columns are plain "code" and "name", not router_code and router_name
    /// as in bpms_router. desc_note, scale, guid and link match bpms_router.
    /// </summary>
    public const string BPMS_WDT_ROUTER = "bpms_wdt_router";
    public const string BPMS_WDT_ROUTER_LINK = "link";
    public const string BPMS_WDT_ROUTER_ROUTER = "router";
    public const string BPMS_WDT_ROUTER_CODE = "code";
    public const string BPMS_WDT_ROUTER_NAME = "name";
    public const string BPMS_WDT_ROUTER_SNAME = "sname";
    public const string BPMS_WDT_ROUTER_NOTE = "desc_note";
    public const string BPMS_WDT_ROUTER_SCALE = "scale";
    public const string BPMS_WDT_ROUTER_GUID = "guid";

    #endregion

    #region bpms_wdt_object

    /// <summary>
    /// The XPOS, YPOS, WIDTH and HEIGHT values are all lower case (dxpos, dypos, dwidth, dheight),
    /// unlike bpms_object. The table also adds wdt and router columns.
    /// </summary>
    public const string BPMS_WDT_OBJECT = "bpms_wdt_object";
    public const string BPMS_WDT_OBJECT_WDT = "wdt";
    public const string BPMS_WDT_OBJECT_OBJECT = "bpms_object";
    public const string BPMS_WDT_OBJECT_OBJ_CODE = "obj_code";
    public const string BPMS_WDT_OBJECT_OBJ_NAME = "obj_name";
    public const string BPMS_WDT_OBJECT_ROUTER = "router";
    public const string BPMS_WDT_OBJECT_TYPE_CODE = "obj_type_code";
    public const string BPMS_WDT_OBJECT_NOTE = "note";
    public const string BPMS_WDT_OBJECT_XPOS = "dxpos";
    public const string BPMS_WDT_OBJECT_YPOS = "dypos";
    public const string BPMS_WDT_OBJECT_WIDTH = "dwidth";
    public const string BPMS_WDT_OBJECT_HEIGHT = "dheight";
    public const string BPMS_WDT_OBJECT_LABEL = "lbl_title";
    public const string BPMS_WDT_OBJECT_LABEL_XPOS = "lbl_dxpos";
    public const string BPMS_WDT_OBJECT_LABEL_YPOS = "lbl_dypos";
    public const string BPMS_WDT_OBJECT_LABEL_WIDTH = "lbl_dwidth";
    public const string BPMS_WDT_OBJECT_LABEL_HEIGHT = "lbl_dheight";
    public const string BPMS_WDT_OBJECT_ORDERS = "orders";

    #endregion

    #region bpms_wdt_object_link

    /// <summary>
    /// Apart from the wdt and router columns, every value here equals the string of the matching
    /// bpms_object_link constant.
    /// </summary>
    public const string BPMS_WDT_OBJECT_LINK = "bpms_wdt_object_link";
    public const string BPMS_WDT_OBJECT_LINK_WDT = "wdt";
    public const string BPMS_WDT_OBJECT_LINK_ROUTER = "router";
    public const string BPMS_WDT_OBJECT_LINK_OBJLINK_CODE = "objlink_code";
    public const string BPMS_WDT_OBJECT_LINK_OBJLINK_NAME = "objlink_name";
    public const string BPMS_WDT_OBJECT_LINK_NOTE = "note";
    public const string BPMS_WDT_OBJECT_LINK_FROM = "objcode_from";
    public const string BPMS_WDT_OBJECT_LINK_TO = "objcode_to";
    public const string BPMS_WDT_OBJECT_LINK_XPOS_FROM = "dXPos_from";
    public const string BPMS_WDT_OBJECT_LINK_YPOS_FROM = "dYPos_from";
    public const string BPMS_WDT_OBJECT_LINK_XPOS_TO = "dXPos_to";
    public const string BPMS_WDT_OBJECT_LINK_YPOS_TO = "dYPos_to";
    public const string BPMS_WDT_OBJECT_LINK_IN_POINT = "in_point";
    public const string BPMS_WDT_OBJECT_LINK_OUT_POINT = "out_point";
    public const string BPMS_WDT_OBJECT_LINK_LABEL = "lbl_title";
    public const string BPMS_WDT_OBJECT_LINK_LABEL_X = "lbl_dxpos";
    public const string BPMS_WDT_OBJECT_LINK_LABEL_Y = "lbl_dypos";
    public const string BPMS_WDT_OBJECT_LINK_LABEL_WIDTH = "lbl_dwidth";
    public const string BPMS_WDT_OBJECT_LINK_LABEL_HEIGHT = "lbl_dheight";

    #endregion

    #region bpms_wdt_object_link_detail

    /// <summary>
    /// Matches bpms_object_link_detail column for column; only the table name differs.
    /// </summary>
    public const string BPMS_WDT_OBJECT_LINK_DETAIL = "bpms_wdt_object_link_detail";
    public const string BPMS_WDT_OBJECT_LINK_DETAIL_CODE = "objlink_code";
    public const string BPMS_WDT_OBJECT_LINK_DETAIL_XPOS = "dXPos";
    public const string BPMS_WDT_OBJECT_LINK_DETAIL_YPOS = "dYPos";
    public const string BPMS_WDT_OBJECT_LINK_DETAIL_ORDERS = "orders";
    public const string BPMS_WDT_OBJECT_LINK_DETAIL_FIX_DRAW = "fix_draw";

    #endregion

    #endregion

    #region bpms_t_wdt_complex

    /// <summary>
    /// complex_guid, complex_name, complex_dbserver and complex_dbname carry the complex_ prefix,
    /// while wdt and bpms_object reuse strings from other regions.
    /// </summary>
    public const string BPMS_COMPLEX = "bpms_t_wdt_complex";
    public const string BPMS_COMPLEX_OBJECT = "bpms_object";
    public const string BPMS_COMPLEX_WDT = "wdt";
    public const string BPMS_COMPLEX_COMPLEX = "complex";
    public const string BPMS_COMPLEX_GUID = "complex_guid";
    public const string BPMS_COMPLEX_NAME = "complex_name";
    public const string BPMS_COMPLEX_DBSERVER = "complex_dbserver";
    public const string BPMS_COMPLEX_DBNAME = "complex_dbname";

    #endregion

    #region BPMN.WIDGET

    /// <summary>
    /// This value and ROUTER_MODEL_OBJ_CODE are upper-case codes rather than lower-case names like
    /// the rest, and neither equals a region name in this class.
    /// </summary>
    public const string BPMN_WIDGET_OBJECT_CODE = "DOCUMENTS_WIDGET_ROUTER";

    #endregion

    #region Объекты приложения

    #region DOCUMENT_ROUTER_MODEL

    public const string ROUTER_MODEL_OBJ_CODE = "DOCUMENT_ROUTER_MODEL";

    #endregion

    #endregion
}
