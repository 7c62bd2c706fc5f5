/*
 * SMEV 3 working modes, with Development as 0. Test, ProductionProxy, Production and Prod alias
 * the three numbered modes.
 */
namespace Allabex.SMEV.DomainObjects.Smev3
{
    [Serializable]
    public enum Smev3Mode
    {
        TestEnv = 1,

        ProdEnvTestMsg = 2,

        ProdEnv = 3,

        Development = 0,

        Test = TestEnv,

        ProductionProxy = ProdEnvTestMsg,

        Production = ProdEnv,

        Prod = ProdEnv
    }
}
