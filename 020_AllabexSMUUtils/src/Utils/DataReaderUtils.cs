using System;
using System.Data;
using System.IO;
using System.Text;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Вспомогательные функции для IDataReader
    /// </summary>
    public static class DataReaderUtils
    {

        /// <summary>
        /// Записать содержимое bytearray/binary в <paramref name="destination"/>, по 8кб
        /// </summary>
        /// <param name="reader">Читатель</param>
        /// <param name="column">Индекс колонки</param>
        /// <param name="destination">Поток назначения</param>
        public static void WriteBytesToStream(this IDataReader reader, int column, Stream destination)
        {
            // The default buffer is 8192 bytes.
            WriteBytesToStream(reader, column, destination, 8192);
        }

        /// <summary>
        /// Записать содержимое bytearray/binary в <paramref name="destination"/>
        /// </summary>
        /// <param name="reader">Читатель</param>
        /// <param name="column">Индекс колонки</param>
        /// <param name="destination">Поток назначения</param>
        /// <param name="bufferSize">Размер буфера, в байтах</param>
        public static void WriteBytesToStream(this IDataReader reader, int column, Stream destination, int bufferSize)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            if (destination == null)
                throw new ArgumentNullException("destination");

            // A stream that can neither read nor write is taken to be closed.
            if (!destination.CanRead && !destination.CanWrite)
                throw new ObjectDisposedException("destination", "Доступ к закрытому потоку невозможен.");

            if (!destination.CanWrite)
                throw new NotSupportedException("Поток не поддерживает запись.");

            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException("bufferSize", "Требуется положительное число.");

            if (column < 0)
                throw new ArgumentOutOfRangeException("column", "Требуется положительное число.");

            // The buffer is used again for each chunk, so the memory used stays at bufferSize
            // whatever the size of the field.
            var buffer = new byte[bufferSize];
            long offset = 0;
            while (true)
            {
                // The offset counts from the start of the field, not from the buffer; a return of
                // 0 marks the end of the data.
                var readed = reader.GetBytes(column, offset, buffer, 0, bufferSize);
                if (readed == 0)
                    break;
                // readed is never larger than bufferSize, so the cast to int cannot overflow.
                destination.Write(buffer, 0, (int)readed);
                offset += readed;
            }
            destination.Flush();
        }
    }
}
