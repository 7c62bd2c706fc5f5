namespace Allabex.Core
{
    /// <summary>
    /// Gives the classes the container makes the context of the complex the application works with: the application's
    /// context, whose <see cref="ApplicationContext.ProjectClass"/> names the complex, its versions and the database's.
    /// </summary>
    public interface IComplexContextAccessor
    {
        /// <summary>The context of the complex (the application's context).</summary>
        ApplicationContext ComplexContext { get; }
    }
}
