using System;
using System.Collections.Generic;
using System.IO;

namespace Allabex.UploadService.Crypto
{
    /// <summary>
    /// The message may carry format placeholders filled from parameters.
    /// </summary>
    public delegate void LoggerDelegate(bool isError, string message, params Object[] parameters);

    /// <summary>
    /// Signature checks exchange string dictionaries in both directions, so the accepted keys
    /// belong to the implementation.
    /// </summary>
    public interface ICryptoChecker
    {
        /// <summary>
        /// Объект из Dependency инжектора. Принимает делегат для записи в лог
        /// </summary>
        /// <param name="ld">Делегат</param>
        void InitializeLogger(LoggerDelegate ld);

        /// <summary>
        /// Объект из Dependency инжектора. Показывает, был ли инициализирован делегат
        /// </summary>
        /// <returns></returns>
        Boolean IsLoggerInitialized();

        /// <summary>
        /// Объект из Dependency инжектора. Проверяет подпись из строки base64
        /// </summary>
        /// <returns></returns>
        IDictionary<String, String> CheckString(IDictionary<String, String> args);

        /// <summary>
        /// Объект из Dependency инжектора. Проверяет подпись из потока данных
        /// </summary>
        /// <param name="data">Поток данных для проверки</param>
        /// <param name="signature">Поток подписи</param>
        /// <returns></returns>
        IDictionary<String, String> CheckStream(Stream data, Stream signature, IDictionary<String, String> args);

        /// <summary>
        /// Объект из Dependency инжектора. Проверяет подпись из потока данных
        /// </summary>
        /// <param name="data">Поток данных со встроенной подписью</param>
        /// <returns></returns>
        IDictionary<String, String> CheckStream(Stream data, IDictionary<String, String> args);

        /// <summary>
        /// Объект из Dependency инжектора. Получает информацию о сертификате подписи из потока данных
        /// </summary>
        /// <param name="signature">Поток данных подписи</param>
        /// <returns></returns>
        IDictionary<String, String> GetCertInfoFile(Stream signature, IDictionary<String, String> args);

        /// <summary>
        /// Объект из Dependency инжектора. Получает информацию о сертификате подписи для хэш-подписи
        /// </summary>
        /// <returns></returns>
        IDictionary<String, String> GetCertInfo(IDictionary<String, String> args);

        /// <summary>
        /// Объект из Dependency инжектора. Возвращает хэш данных из потока
        /// </summary>
        /// <param name="data">Поток данных</param>
        /// <param name="hashAlgOid">Идентификтор алгоритма хэш-функции</param>
        /// <returns></returns>
        String GetHash(Stream data, String hashAlgOid);

        /// <summary>
        /// Объект из Dependency инжектора. Собирает CMS/CAdES - подпись
        /// </summary>
        /// <param name="signature">Поток данных подписи</param>
        /// <returns></returns>
        IDictionary<String, String> AssembleSignature(Stream signature, IDictionary<String, String> args);

        /// <summary>
        /// Объект из Dependency инжектора. Получает информацию о функциенальных возможностях лицензии
        /// </summary>
        /// <returns></returns>
        IDictionary<String, String> GetFeatureList();

        /// <summary>
        /// Объект из Dependency инжектора. Освобождает используемые ресурсы
        /// </summary>
        void Dispose();
    }
}
