using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.MailService.Common;
using Allabex.WebNext.Core.Dto;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Allabex.WebNext.Core.Models.Mail;

/// <summary>
/// Интерфейс для работы с почтой
/// </summary>
public interface IDefaultMailManager
{
    /// <summary>
    /// Удаляет письма
    /// </summary>
    /// <param name="sids">Идентификаторы сообщений (SID)</param>
    /// <param name="type">Код папки</param>
    Task<List<int>> DeleteMailAsync(string[] sids, int type, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Удаляет письма
    /// </summary>
    /// <param name="sids">Идентификаторы сообщений (SID)</param>
    /// <param name="type">Код папки</param>
    /// <param name="args"></param>
    Task<List<int>> DeleteMailAsync(CommandArguments args, string[] sids, int type, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Порлучает объект MailBox
    /// </summary>
    /// <param name="stamp">Время последнего обращения </param>
    Task<MailBox> LoadDataAsync(long stamp = -1L, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получает информацию о почтовом сообщении по <see cref="id"/>
    /// </summary>
    /// <param name="id">Первчиный ключ сообщения в БД</param>
    /// <param name="upload">Есть ли возможность загрузки файлов вложения сообщения</param>
    /// <param name="cancellationToken">Токен отмены</param>
    Task<MailData> GetMailDataAsync(int id, bool upload = false, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получает сообщение и помечает его прочтенным
    /// </summary>
    /// <param name="id">Первчиный ключ сообщения в БД</param>
    /// <param name="read">Флаг входящего сообщения (1/0)</param>
    /// <param name="upload"></param>
    /// <param name="cancellationToken">Токен отмены</param>
    Task<MailSelectedDto> MailSelectedAsync(int id, string read, bool upload, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод помечает сообщения прочтенными
    /// </summary>
    /// <param name="ids">Набор первчиных ключей сообщения в БД</param>
    Task<QueryResult> ReadMailAsync(List<int> ids, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получает информацию о вложениии письма
    /// </summary>
    /// <param name="mailId">Первчиный ключ сообщения в БД</param>
    /// <param name="attachId">Атрибут вложения</param>
    Task<FileInfo> GetAttachAsync(int mailId, int attachId, CancellationToken cancellationToken);

    /// <summary>
    /// Отправляет почтовое сообщение
    /// </summary>
    /// <param name="id">ID сообщения в БД</param>
    /// <param name="theme">Тема сообщения</param>
    /// <param name="body">Тело сообщения</param>
    /// <param name="filesList">Путь вложения для отправки</param>
    /// <param name="reldocs">Связанные документы сообщения</param>
    /// <param name="uids">Идентификатор сообщения (SID)</param>
    /// <param name="names">Наименование документа из схемы</param>
    /// <param name="isDraft"></param>
    /// <param name="signInfo"></param>
    /// <param name="cancellationToken"></param>
    Task<object> SendMailAsync(
        string id,
        string theme,
        string body,
        string state,
        string[] filesList,
        MailRelatedDocumentInfoDto[] reldocs,
        int[] uids,
        string names,
        bool isDraft = false,
        MailSignInfo signInfo = null,
        CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод сохранение статуса в БД
    /// </summary>
    /// <param name="id">ID сообщения в БД</param>
    Task<object> SaveStatusAsync(string id, string status, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// values is a list of string arrays.
    /// </summary>
    Task<HtmlResult> GetMailMessageDocAsync(List<string[]> values, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// type selects how the recipient text for message id is built.
    /// </summary>
    Task<object> GetSendToFromTextAsync(string id, string type, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Сохранение файла вложения
    /// </summary>
    /// <param name="context">Контекст вызова метода</param>
    /// <param name="cancellationToken"></param>
    Task<object> SaveFilesAsync(HttpContext context, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Метод для получения информации об источнике данных
    /// </summary>
    /// <param name="cancellationToken"></param>
    Task<Allabex.Core.DomainObjects.MailManager.MailDbInfo> GetDbInfo(CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Synchronous and returns nothing.
    /// </summary>
    void ClearIncomes();
}
