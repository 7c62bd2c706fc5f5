/*
 * Backup file details; collation and software version start at fixed defaults until a reader sets
 * them.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System;

    public class GetBackUpInfoDto
    {
        public DateTime backupStartDate;

        public string recoveryModel;

        public long backupSize;

        public bool isDiffCollations;
        
        public string collation = "RU-ru";

        public string softwareVersion = "0.0.0.0";
    }
}
