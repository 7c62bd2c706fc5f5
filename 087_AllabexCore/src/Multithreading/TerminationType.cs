namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// What the termination handler of a background operation (<see cref="BghBuilder.OnTerminate(System.Func{object, TerminationType})"/>)
    /// answers when the user has stopped the operation. The builder runs the handler and acts on no answer:
    /// what each kind is to do further is shown in no part.
    /// </summary>
    public enum TerminationType
    {
        Normal = 0,
        Completed,
        NotTerminate,
        UnhandledException,
        KeepItem,
        Clean
    }
}
