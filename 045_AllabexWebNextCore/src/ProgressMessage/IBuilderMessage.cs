/*
 * Produces a message as an object array through ProcessMessage.
 */
namespace Allabex.WebNext.Core.ProgressMessage;
public interface IBuilderMessage
{
    object[] ProcessMessage();
}
