// Stands in for the file type classes of the File.TypeChecker library: a type known by the bytes its
// files begin with (at the given offset).
namespace FileTypeChecker
{
    public class FileType : IFileType
    {
        private readonly byte[][] m_signatures;
        private readonly int m_offset;

        public FileType(string name, string extension, int offset, params byte[][] signatures)
        {
            Name = name;
            Extension = extension;
            m_offset = offset;
            m_signatures = signatures;
        }

        public string Name { get; }

        public string Extension { get; }

        public bool Matches(byte[] header)
        {
            return m_signatures.Any(signature =>
                header.Length >= m_offset + signature.Length
                && header.AsSpan(m_offset, signature.Length).SequenceEqual(signature));
        }
    }
}
