-- Print templates of the objects (documents, reports, lists) that the print task service lists for
-- PrintTemplate/GetPrintTemplates: one row per template file.
create table print_templates (
    link     integer primary key,
    obj_code varchar(100) not null,
    obj_name varchar(250) not null,
    shablon  varchar(250) not null
);
create index print_templates_obj_code on print_templates (obj_code);
