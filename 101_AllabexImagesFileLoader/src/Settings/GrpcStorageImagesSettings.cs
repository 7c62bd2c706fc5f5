namespace Allabex.Images.FileLoader.Settings
{
    /// <summary>
    /// Settings of the gRPC file storage: calls carry "Schema AccessToken" as authorization.
    /// </summary>
    public class GrpcStorageImagesSettings : ImagesSettings
    {
        public string Schema { get; set; }

        public string AccessToken { get; set; }
    }
}
