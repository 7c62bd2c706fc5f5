/*
 * Lists versions; each Description matches a resource folder name.
 */
using System.ComponentModel;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.StoveHeating;

public enum StoveHeatingVersion
{
    [Description("v1_0_0")]
    V_1_0_0,
    [Description("v1_0_1")]
    V_1_0_1
}
