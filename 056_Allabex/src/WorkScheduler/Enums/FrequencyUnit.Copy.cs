/*
 * Lists the four repetition periods, daily through yearly.
 */
namespace Allabex.WorkScheduler.Enums
{
    public enum FrequencyUnit
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
