/*
 * The signature of the bag's GetValue and SetValue event handlers.
 */
namespace Allabex.Core.Utils.PropertyBag
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
