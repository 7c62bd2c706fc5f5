// Stands in for MKS.Drawing.Internal.DXDrawingEngine (the renamed DevExpress drawing engine switch): records
// that the process draws with Skia rather than GDI+.
namespace MKS.Drawing.Internal;

public static class DXDrawingEngine
{
    /// <summary>
    /// Whether drawing has been switched to Skia for the whole process.
    /// </summary>
    public static bool IsSkia { get; private set; }

    public static void ForceSkia() => IsSkia = true;
}
