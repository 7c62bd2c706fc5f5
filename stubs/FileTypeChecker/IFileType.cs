// Stands in for FileTypeChecker.Abstracts.IFileType of the File.TypeChecker library: a recognised type.
namespace FileTypeChecker
{
    public interface IFileType
    {
        string Name { get; }

        /// <summary>
        /// The usual file extension, without the dot (e.g. "pdf").
        /// </summary>
        string Extension { get; }
    }
}
