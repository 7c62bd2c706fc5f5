/*
 * Button sets a message box can show, from OK 0 to RetryCancel 5.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoMessageBoxButtons : int
    {
       OK             = 0
       , OKCancel     = 1
       , AbortRetryIgnore = 2
       , YesNoCancel  = 3
       , YesNo        = 4
       , RetryCancel  = 5

    }
}
