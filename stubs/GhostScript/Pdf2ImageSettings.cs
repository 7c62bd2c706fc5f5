// Stands in for the GhostScript wrapper library's conversion settings (see GhostScript.csproj).
namespace GhostScript
{
    public class Pdf2ImageSettings
    {
        public Pdf2ImageSettings()
        {
            ImageFormat = ImageFormat.JPG;
            Dpi = 96;
        }

        public ImageFormat ImageFormat { get; set; }
        public int Dpi { get; set; }
    }
}
