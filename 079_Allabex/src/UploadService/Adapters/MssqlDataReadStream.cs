namespace Allabex.UploadService.Adapters
{
    /// <summary>
    /// SQL Server side of the database store. There is no SQL Server here, so only the copy
    /// buffer size that the service reads is kept: the 8040-byte data part of a SQL Server page.
    /// </summary>
    public static class MssqlDataReadStream
    {
        public const int DefaultBufferSize = 8040;
    }
}
