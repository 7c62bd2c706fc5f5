/*
 * Wraps a readable stream with a name and exposes it as a read-only Stream, passing reads, seeks
 * and position straight to the inner stream. The path constructor opens the file and takes its
 * file name as Name. The instance owns the inner stream and disposes it along with itself.
 */
using System;
using System.IO;
using System.Net.Mime;
using System.Web;

namespace Allabex.UpdateService.Adapters
{
  public class ImageStream : Stream
  {
    private bool disposed = false;
    private Stream imageStream;
    /// <summary>
    /// Null until SetLength is called; while null, Length reports the inner stream's length.
    /// </summary>
    private long? length;

    public ImageStream(string filePath)
      : this(Path.GetFileName(filePath), File.OpenRead(filePath))
    {
    }

    public ImageStream(string name, Stream imageStream)
    {
      if (imageStream == null)
        throw new ArgumentNullException("imageStream");

      this.Name = name;
      this.imageStream = imageStream;
    }

    public string Name { get; private set; }

    public override bool CanRead
    {
      get
      {
        return true;
      }
    }

    public override bool CanSeek
    {
      get
      {
        return imageStream.CanSeek;
      }
    }

    public override bool CanWrite
    {
      get
      {
        return false;
      }
    }

    public override long Length
    {
      get
      {
        return length.HasValue ? length.Value : imageStream.Length;
      }
    }

    public override long Position
    {
      get
      {
        return imageStream.Position;
      }
      set
      {
        imageStream.Position = value;
      }
    }

    public override bool CanTimeout
    {
      get
      {
        return imageStream.CanTimeout;
      }
    }

    public override void Flush()
    {
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      return imageStream.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      return imageStream.Seek(offset, origin);
    }

    /// <summary>
    /// Only records the value that Length reports; the inner stream is not resized, so
    /// SetLength(10) on a 50-byte file makes Length return 10 while Read still reaches all 50
    /// bytes.
    /// </summary>
    public override void SetLength(long length)
    {
      this.length = length;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      throw new NotSupportedException();
    }

    public static ImageStream OpenFile(string filePath)
    {
      return new ImageStream(filePath);
    }

    /// <summary>
    /// The flag turns every Dispose call after the first into a no-op, so the inner stream is
    /// disposed only once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposed)
        return;

      base.Dispose(disposing);

      imageStream.Dispose();

      disposed = true; 
    }
  }
}
