namespace Allabex.Core
{
    /// <summary>
    /// Numbers of the products (projects) the web applications run as; the licence of an
    /// application is asked for by its product number.
    /// </summary>
    public enum ProjectNumbers
    {
        Unknown = 0,

        Budget = 1,

        GovServices = 2,

        Revizor = 3
    }
}
