namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// Settings of the generator itself.
    /// </summary>
    public class CoreSettings
    {
        /// <summary>
        /// Folder of the modules templates include: a row "[module name]" of a template is replaced
        /// by the rows of the file of that name in it.
        /// </summary>
        public string PathToModules { get; set; }
    }
}
