using Allabex.ServiceFias.Data;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Creates the service tables a database needs before its first load: the history of loaded
    /// versions and the log of loader steps.
    /// </summary>
    public static class CreateStructure
    {
        private const string SCRIPT = @"
create table if not exists public.history (
    link serial primary key,
    versionid integer not null,
    textversion character varying(250),
    url character varying(1000),
    dateload timestamp without time zone not null default now());

create table if not exists public.log (
    link serial primary key,
    date timestamp without time zone not null default now(),
    action character varying(1000),
    versionid integer,
    error text);";

        public static void Create(string connectionString)
        {
            using (DbClient dbClient = DataProvider.GetDbClient(connectionString))
            {
                dbClient.ExecuteNonQuery(SCRIPT);
            }
        }
    }
}
