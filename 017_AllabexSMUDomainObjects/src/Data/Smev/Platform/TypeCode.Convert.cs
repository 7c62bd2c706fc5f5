/*
 * Three codes numbered 0 to 2. The name clashes with System.TypeCode.
 */
namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    public enum TypeCode
    {
        GSRV = 0,
        GFNC = 1,
        OTHR = 2
    }
}
