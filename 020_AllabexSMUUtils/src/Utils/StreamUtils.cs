using System;
using System.Collections.Generic;
using System.IO;
using Allabex.Core.Collections;
using Allabex.Core.Utils;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Расширения для объектов, поддерживающих Stream.
    /// </summary>
    public static class StreamUtils
    {
        #region Stream

        /// <summary>
        /// Читает все байты из текущего потока и записывает их в другой поток.
        /// </summary>
        /// <param name="source">Источник потока.</param>
        /// <param name="destination">Поток назначения.</param>
        public static void CopyTo(this Stream source, Stream destination)
        {
            // The default buffer is 4096 bytes.
            CopyTo(source, destination, 4096);
        }

        /// <summary>
        /// Читает все байты из текущего потока и записывает их в другой поток c указанным размером буфера.
        /// </summary>
        /// <param name="source">Источник потока.</param>
        /// <param name="destination">Поток назначения.</param>
        /// <param name="bufferSize">Размер буфера, в байтах.</param>
        public static void CopyTo(this Stream source, Stream destination, int bufferSize)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException("bufferSize", "Требуется положительное число.");
            // A stream that can neither read nor write is taken to be closed. This check runs
            // before the capability checks, so the right exception is reported.
            if (!source.CanRead && !source.CanWrite) 
                throw new ObjectDisposedException("source", "Доступ к закрытому потоку невозможен.");
            if (!destination.CanRead && !destination.CanWrite) 
                throw new ObjectDisposedException("destination", "Доступ к закрытому потоку невозможен.");
            if (!source.CanRead) 
                throw new NotSupportedException("Поток не поддерживает чтение.");
            if (!destination.CanWrite) 
                throw new NotSupportedException("Поток не поддерживает запись.");
            InternalCopyTo(source, destination, bufferSize);
        }

        private static void InternalCopyTo(Stream source, Stream destination, int bufferSize)
        {
            // The buffer comes from a pool and goes back to it when disposed. Its length may
            // differ from bufferSize, so reads use Data.Length.
            using (var arrayPool = BufferPool<byte>.Allocate(bufferSize))
            {
                int read;
                // Copying stops only when Read returns 0, the end of the stream. A short read does
                // not stop it.
                while ((read = source.Read(arrayPool.Data, 0, arrayPool.Data.Length)) != 0)
                    destination.Write((byte[])arrayPool, 0, read);
            }
        }
        #endregion

        #region TextReader

        /// <summary>
        /// Читает всё из текущего потока символов и записывает их в другой поток символов.
        /// </summary>
        /// <param name="source">Источник потока.</param>
        /// <param name="destination">Поток назначения.</param>
        public static void CopyTo(this TextReader source, TextWriter destination)
        {
            // The default buffer is 4096 characters.
            source.CopyTo(destination, 4096);
        }

        /// <summary>
        /// Читает всё из текущего потока символов и записывает их в другой поток символов.
        /// </summary>
        /// <param name="source">Источник потока.</param>
        /// <param name="destination">Поток назначения.</param>
        /// <param name="bufferSize">Размер буфера, в кол-ве символов.</param>
        public static void CopyTo(this TextReader source, TextWriter destination, int bufferSize)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException("bufferSize", "Требуется положительное число.");
            InternalCopyTo(source, destination, bufferSize);
        }

        private static void InternalCopyTo(this TextReader source, TextWriter destination, int bufferSize)
        {
            // The buffer is rented from a pool and returned on dispose; its actual length decides
            // the chunk size.
            using (var arrayPool = BufferPool<char>.Allocate(bufferSize))
            {
                int read;
                while ((read = source.Read(arrayPool.Data, 0, arrayPool.Data.Length)) > 0)
                    destination.Write(arrayPool.Data, 0, read);
            }
        }
        #endregion
    }
}
