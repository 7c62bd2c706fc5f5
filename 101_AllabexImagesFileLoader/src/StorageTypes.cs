namespace Allabex.Images.FileLoader
{
    /// <summary>
    /// Kind of storage a file loader works with.
    /// </summary>
    public enum StorageTypes
    {
        /// <summary>
        /// The upload service.
        /// </summary>
        Service,

        /// <summary>
        /// The gRPC file storage service.
        /// </summary>
        Grpc
    }
}
