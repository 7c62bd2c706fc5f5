/*
 * Pairs one database's settings with the container of SQL scripts to run against it. Clone copies
 * both parts through their own Clone methods, and ToString gives a short summary.
 */
namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    using System;

    [Serializable]
    public class AppDbUpdate : ICloneable
    {
        public AppDbUpdate()
        {
        }

        public AppDbUpdate(AppDbInfo database)
        {
            this.Database = database;
        }

        public virtual object Clone()
        {
            AppDbUpdate update = new AppDbUpdate();
            // Each part is cloned only when present, so a null Database or ScriptsContainer stays
            // null in the copy.
            if (this.Database != null)
            {
                update.Database = (AppDbInfo) this.Database.Clone();
            }
            if (this.ScriptsContainer != null)
            {
                update.ScriptsContainer = (SqlScriptsContainer) this.ScriptsContainer.Clone();
            }
            return update;
        }

        public override string ToString()
        {
            // Shows "0" for the scripts when there is no container.
            return string.Format("Database: \"{0}\", Scripts: {1}", this.Database, (this.ScriptsContainer != null) ? this.ScriptsContainer.ToString() : "0");
        }

        public AppDbInfo Database { get; set; }

        public SqlScriptsContainer ScriptsContainer { get; set; }
    }
}
