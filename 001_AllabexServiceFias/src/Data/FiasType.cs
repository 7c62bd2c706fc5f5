/*
 * Selects the data format or database, with Fias as 0 and Gar as 1.
 */
namespace Allabex.ServiceFias.Data
{
    public enum FiasType
    {
        Fias = 0,
        Gar = 1
    }
}
