using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// Manual porting by design.
/// </summary>
[ImplementationNote("Manual porting by design.")]
internal sealed class BitmapPixelBuffer
{
    private Bitmap bitmap;
    private BitmapData bitmapData;
    private byte[] pixelBytes;

    internal BitmapPixelBuffer(Bitmap sourceBitmap, BitmapData lockedData)
    {
        bitmap = sourceBitmap;
        bitmapData = lockedData;
        // Copies Stride * Height bytes, so any row padding is included.
        pixelBytes = new byte[bitmapData.Stride * bitmapData.Height];
        System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, pixelBytes, 0, pixelBytes.Length);
    }

    /// <summary>
    /// Edits reach the bitmap only here. The bitmap is unlocked afterwards, so call this once.
    /// </summary>
    public void CommitAndUnlock()
    {
        System.Runtime.InteropServices.Marshal.Copy(pixelBytes, 0, bitmapData.Scan0, pixelBytes.Length);
        bitmap.UnlockBits(bitmapData);
    }

    public int GetPixelCount()
    {
        return bitmapData.Width * bitmapData.Height;
    }

    public byte[] GetPixelBytes()
    {
        // Returns the working array itself, so writes to it are committed by CommitAndUnlock.
        return pixelBytes;
    }

    public int GetAlpha(int index)
    {
        // Each pixel is four bytes in blue, green, red, alpha order.
        return pixelBytes[index * 4 + 3];
    }

    public void SetAlpha(int index, int alpha)
    {
        pixelBytes[index * 4 + 3] = (byte)alpha;
    }

    public int GetRed(int index)
    {
        return pixelBytes[index * 4 + 2];
    }

    public int GetGreen(int index)
    {
        return pixelBytes[index * 4 + 1];
    }

    public int GetBlue(int index)
    {
        return pixelBytes[index * 4];
    }

    public void SetPixel(int index, int alpha, int red, int green, int blue)
    {
        index *= 4;
        this.pixelBytes[index + 3] = (byte)alpha;
        this.pixelBytes[index + 2] = (byte)red;
        this.pixelBytes[index + 1] = (byte)green;
        this.pixelBytes[index] = (byte)blue;
    }
}
