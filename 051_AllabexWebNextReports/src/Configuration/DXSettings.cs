/*
 * Holds plain settable hibernation options. Unless they are set, HibernateTimeout defaults to one
 * hour and HibernatedDocumentsDisposeTimeout to one day.
 */
using System;

namespace Allabex.WebNext.Reports.Configuration
{
    public class DXSettings
    {

        public bool EnableHibernation { get; set; }
        
        public bool HibernateAllDocumentsOnApplicationEnd { get; set; }
        public TimeSpan HibernateTimeout { get; set; } = TimeSpan.FromHours(1);        
        public TimeSpan HibernatedDocumentsDisposeTimeout { get; set; } = TimeSpan.FromDays(1);
    }
}
