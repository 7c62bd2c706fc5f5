/*
 * Request holding one flag that turns tracing on or off.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbListTraceStatusRequestDto 
    {
        public bool enableTrace { get; set; }
    }
}
