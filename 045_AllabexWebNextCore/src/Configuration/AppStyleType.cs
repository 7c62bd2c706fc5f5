/*
 * Lists the app styles. Each member carries a DescriptionAttribute with a short text code, and
 * System and Custom both have an empty description.
 */
using System.ComponentModel;

namespace Allabex.WebNext.Core.Configuration;
/// <summary>
/// Every value is set explicitly, so reordering members does not change the stored numbers, and
/// Custom stays at 99 apart from the 0 to 9 run.
/// </summary>
public enum AppStyleType
{
    [Description("")]
    System = 0,
    [Description("administrator-d")]
    AdministratorD = 1,
    [Description("ks-archive")]
    KsArchive = 2,
    [Description("ks-desk")]
    PelneBex = 3,
    [Description("ks-tracker")]
    KsTracker = 4,
    [Description("idm")]
    IDM = 5,
    [Description("ks-db-admin")]
    KsDbAdmin = 6,
    [Description("webtorgi")]
    WebTorgi = 7,
    [Description("fincontrol")]
    FinControl = 8,
    [Description("mss")]
    MSS = 9,
    [Description("")]
    Custom = 99
}
