/*
 * Test or production environment, where Production is an alias equal to Prod.
 */
namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3EnvType
    {
        Test = 1,
        Prod = 2,

        Production = Prod
    }
}
