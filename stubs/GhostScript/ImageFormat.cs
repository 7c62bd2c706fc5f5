// Stands in for the GhostScript wrapper library's output image format (see GhostScript.csproj).
namespace GhostScript
{
    public enum ImageFormat
    {
        JPG,
        Jpeg = JPG,
        PNG
    }
}
