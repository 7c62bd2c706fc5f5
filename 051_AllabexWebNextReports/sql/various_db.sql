-- Printing a report from other databases (Allabex.Reports.DomainObjects.Adapters.PrintFromVariousDBAdapter),
-- beside reports.sql (whose dbo.get_val it uses).

-- The other databases a report can take data from: for one report (obj_code) or for all (null); a
-- database of another financial year (fin_year) gets the report's dates moved to that year. Link 0 is
-- the report's own database.
create table various_dbs (
    link     integer primary key,
    obj_code varchar(100),
    server   varchar(250),
    db       varchar(250) not null,
    fin_year integer
);

-- The saved variants of the reports (is_maket false) and layouts (is_maket true) of this database.
create table report_variants (
    link     serial primary key,
    obj_code varchar(100) not null,
    code     varchar(100) not null,
    name     varchar(250) not null,
    is_maket boolean not null default false
);

-- Each database a report is printed from needs dbo.user_info, the user of the connection as
-- RegistrationModel.GetUserTypeAsync reads it: that of 045_AllabexWebNextCore/sql/login.sql.
