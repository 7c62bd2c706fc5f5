/*
 * Signature of handlers that receive a MonoConvertEventArgs when a value is converted.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void MonoConvertEventHandler(object sender, MonoConvertEventArgs e);
}
