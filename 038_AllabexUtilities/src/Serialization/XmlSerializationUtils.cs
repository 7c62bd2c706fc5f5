using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Allabex.Utilities.Serialization;

/// <summary>
/// Общие методы сериализации
/// </summary>
public static class XmlSerializationUtils
{
    /// <summary>
    /// Выполняет XML десериализацию из файла.
    /// </summary>
    /// <typeparam name="T">тип объекта.</typeparam>
    /// <param name="path">путь к файлу.</param>
    /// <returns>проинициализированный объект.</returns>
    /// <exception cref="ArgumentNullException">Не указан файл.</exception>
    /// <exception cref="FileNotFoundException">Файл не найден.</exception>
    public static T? XmlDeserializeFromFile<T>(string path)
    {
        object? target = XmlDeserializeFromFile(path, typeof(T));
        if (target is not T) return default;
        return (T)target;
    }


    /// <summary>
    /// Выполняет XML десериализацию из файла.
    /// </summary>
    /// <param name="path">путь к файлу.</param>
    /// <param name="type">ожидаемый тип объекта (null - игнорирование типа).</param>
    /// <returns>проинициализированный объект.</returns>
    /// <exception cref="ArgumentNullException">Не указан файл.</exception>
    /// <exception cref="FileNotFoundException">Файл не найден.</exception>
    /// <exception cref="XmlException">Ошибка в данных.</exception>
    public static object? XmlDeserializeFromFile(string path, Type type)
    {
        if (string.IsNullOrEmpty(path))
            throw new ArgumentNullException("path", @"Некорректное имя файла");

        if (!File.Exists(path))
            throw new FileNotFoundException(@"Не найден файл", path);

        using (var stream = File.Open(path, FileMode.Open, FileAccess.Read)) {
            object? result = XmlDeserialize(stream, type);
            stream.Close();
            return result;
        }
    }

    /// <summary>
    /// Выполняет XML десериализацию.
    /// </summary>
    /// <typeparam name="T">тип результата.</typeparam>
    /// <param name="buffer">вектор байт для десериализации.</param>
    /// <returns>проинициализированный объект.</returns>
    /// <exception cref="ArgumentNullException">Не указан буфер.</exception>
    /// <exception cref="XmlException">Ошибка в данных.</exception>
    public static T? XmlDeserialize<T>(this byte[] buffer)
    {
        if (buffer == null || buffer.Length == 0)
            throw new ArgumentNullException("buffer", @"Буфер не инициализирован");

        using (var stream = new MemoryStream(buffer))
            return XmlDeserialize<T>(stream);
    }


    /// <summary>
    /// Выполняет XML десериализацию.
    /// </summary>
    /// <typeparam name="T">тип результата.</typeparam>
    /// <param name="stream">поток для десериализации.</param>
    /// <returns>проинициализированный объект.</returns>
    /// <exception cref="ArgumentNullException">Не указан поток.</exception>
    /// <exception cref="XmlException">Ошибка в данных.</exception>
    public static T? XmlDeserialize<T>(this Stream stream)
    {
        object? target = XmlDeserialize(stream, typeof(T));
        if (target is not T) return default;
        return (T)target;
    }


    /// <summary>
    /// Выполняет XML десериализацию.
    /// </summary>
    /// <param name="stream">поток для десериализации.</param>
    /// <param name="type">ожидаемый тип результата (null - игнорирование типа).</param>
    /// <returns>проинициализированный объект.</returns>
    /// <exception cref="ArgumentNullException">Не указан поток.</exception>
    /// <exception cref="XmlException">Ошибка в данных.</exception>
    public static object? XmlDeserialize(this Stream stream, Type type)
    {
        if (stream == null)
            throw new ArgumentNullException("stream", @"Поток не инициализирован");

        if (stream.CanSeek) stream.Position = 0;

        var serializer = XmlStreamSerializer.GetSerializer(type);
        return serializer.Deserialize(stream);
    }


    /// <summary>
    /// Выполняет XML десериализацию.
    /// </summary>
    /// <typeparam name="T">тип результата.</typeparam>
    /// <param name="str">сериализованный объект.</param>
    /// <returns>проинициализированный объект.</returns>
    /// <exception cref="ArgumentNullException">Не указан поток.</exception>
    /// <exception cref="XmlException">Ошибка в данных.</exception>
    public static T? XmlDeserialize<T>(this string str)
    {
        if (string.IsNullOrEmpty(str))
            throw new ArgumentNullException("str", @"Строка не инициализирована");

        using (TextReader stream = new StringReader(str))
        {
            var serializer = XmlStreamSerializer<T>.GetSerializer();
            object? target = serializer.Deserialize(stream);
            return target is not T ? default : (T)target;
        }
    }


    /// <summary>
    /// Выполняет XML десериализацию.
    /// </summary>
    /// <typeparam name="T">тип результата.</typeparam>
    /// <param name="fromFile">файл после сериализации</param>
    /// <param name="defaultNamespace">пространство имён по умолчанию</param>
    /// <returns>проинициализированный объект</returns>
    public static T? XmlDeserialize<T>(this string fromFile, string? defaultNamespace)
    {
        XmlSerializer xmlSerializer =
            defaultNamespace != null
            ? new XmlSerializer(typeof(T), defaultNamespace)
            : new XmlSerializer(typeof(T));

        using (XmlReader xmlr = XmlReader.Create(fromFile))
        {
            T result = (T)xmlSerializer.Deserialize(xmlr);
            return result;
        }
    }


    /// <summary>
    /// Проверяет можно ли присвоить объекту тип null
    /// </summary>
    /// <typeparam name="T">Тип объекта</typeparam>
    /// <returns><see langword="true"/>, если можно</returns>
    private static bool CanAssignNull<T>()
    {
        var type = typeof(T);
        return !type.IsValueType || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>));
    }


    /// <summary>
    /// Выполняет XML сериализацию.
    /// </summary>
    /// <typeparam name="T">тип объекта</typeparam>
    /// <param name="t">объект.</param>
    /// <param name="stream">поток для сериализации.</param>
    /// <exception cref="ArgumentNullException">Объект не инициализирован.</exception>
    public static void XmlSerializeToStream<T>(this T t, Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream", @"Поток не инициализирован");

        if (CanAssignNull<T>() && t == null)
            throw new ArgumentNullException("t", @"Объект не инициализирован");

        var serializer = XmlStreamSerializer<T>.GetSerializer();

        var writer = new XmlTextWriter(stream, null);
        {
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;
            serializer.Serialize(writer, t);
            writer.Flush();
        }
    }


    /// <summary>
    /// Выполняет XML сериализацию.
    /// </summary>
    /// <typeparam name="T">тип объекта</typeparam>
    /// <param name="t">объект.</param>
    /// <param name="path">путь к файлу.</param>
    /// <exception cref="ArgumentNullException">Объект не инициализирован.</exception>
    public static void XmlSerializeToFile<T>(this T t, string path)
    {
        if (string.IsNullOrEmpty(path))
            throw new ArgumentNullException("path", @"Некорректное имя файла");

        if (CanAssignNull<T>() && t == null)
            throw new ArgumentNullException("t", @"Объект не инициализирован");

        using (Stream stream = File.Create(path))
        {
            var serializer = XmlStreamSerializer<T>.GetSerializer();
            using (var writer = new XmlTextWriter(stream, null))
            {
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;
                serializer.Serialize(writer, t);
            }
            stream.Close();
        }
    }


    /// <summary>
    /// Сохраняет текущий объект в формате XML в файл
    /// </summary>
    /// <param name="t">Объект</param>
    /// <param name="path">Путь</param>
    /// <param name="defaultNamespace">Имя пространства имен</param>
    /// <typeparam name="T">Тип объекта</typeparam>
    public static void XmlSerializeToFile<T>(this T t, string path, string? defaultNamespace)
    {
        if (string.IsNullOrEmpty(path))
            throw new ArgumentNullException("path", @"Некорректное имя файла");

        if (CanAssignNull<T>() && t == null)
            throw new ArgumentNullException("t", @"Объект не инициализирован");

        using (XmlWriter xmlw = XmlWriter.Create(path))
        {
            var xs = new XmlSerializer(typeof(T), defaultNamespace);
            xs.Serialize(xmlw, t);
        }
    }


    /// <summary>
    /// Формирует строку в формате XML на базе текущего объекта
    /// </summary>
    /// <param name="t">Объект</param>
    /// <param name="encoding">Кодировка</param>
    /// <typeparam name="T">Тип объекта</typeparam>
    /// <returns>Строка в формате XML</returns>
    public static string XmlSerializeToString<T>(this T t, Encoding encoding)
    {
        if (CanAssignNull<T>() && t == null)
            throw new ArgumentNullException("t", @"Объект не инициализирован");

        using (MemoryStream stream = new MemoryStream())
        {
            var serializer = XmlStreamSerializer<T>.GetSerializer();
            var settings = new XmlWriterSettings() { Encoding = encoding, Indent = true };

            using (XmlWriter xmlw = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(xmlw, t);
                xmlw.Flush();

                return encoding.GetString(stream.ToArray()).TrimStart('\uFEFF');
            }
        }
    }


    /// <summary>
    /// Формирует массив строк строку в формате XML на базе текущего объекта
    /// </summary>
    /// <param name="t">Объект</param>
    /// <param name="encoding">Кодировка</param>
    /// <param name="indent">В одну строку, либо многострочная</param>
    /// <typeparam name="T">Тип объекта</typeparam>
    /// <returns>Массив строк в формате XML</returns>
    public static string[] XmlSerializeToString<T>(this T t, Encoding encoding, bool indent)
    {
        if (CanAssignNull<T>() && t == null)
            throw new ArgumentNullException("t", @"Объект не инициализирован");

        using (MemoryStream stream = new MemoryStream())
        {
            var serializer = XmlStreamSerializer<T>.GetSerializer();
            var settings = new XmlWriterSettings() { Encoding = encoding, Indent = indent };

            using (XmlWriter xmlw = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(xmlw, t);
                xmlw.Flush();

                return encoding.GetString(stream.ToArray()).TrimStart('\uFEFF').Split('\n');
            }
        }
    }


    /// <summary>
    /// Формирует строку в формате XML на базе текущего объекта
    /// </summary>
    /// <param name="t">Объект</param>
    /// <typeparam name="T">Тип объекта</typeparam>
    /// <returns>Строка в формате XML</returns>
    public static string XmlSerializeToString<T>(this T t)
    {
        if (CanAssignNull<T>() && t == null)
            throw new ArgumentNullException("t", @"Объект не инициализирован");

        using (TextWriter stream = new StringWriter())
        {
            var serializer = XmlStreamSerializer<T>.GetSerializer();
            serializer.Serialize(stream, t);
            stream.Flush();

            return stream.ToString();
        }
    }
}
