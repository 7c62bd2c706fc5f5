/*
 * Turns SMEV 3 transport web-service commands into typed async methods over an IProxy of
 * Smev3TransportWS. Each method builds a CommandArguments from the caller's DataSource and adds
 * its parameters under name constants declared on the payload type or on Smev3TransportWS. It then
 * awaits ExecuteAsync with the operation-name constant and the caller's token. Commands without a
 * payload request EmptyResult and return nothing. The three convenience OutputResponseSaveAsync
 * overloads build a Smev3SaveOutputResponse and all end in the overload that takes that object, so
 * every response save shares one argument layout. The proxy is the only state held.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.DbClient.Interfaces;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.DomainModels.Smev3;

public class Smev3TransportProxy
{
    /// <summary>
    /// Set once in the constructor and used by every method; each call goes through this proxy.
    /// </summary>
    private readonly IProxy<Smev3TransportWS> m_transportProxy;

    public Smev3TransportProxy(IProxy<Smev3TransportWS> transportProxy)
    {
        m_transportProxy = transportProxy;
    }

    /// <summary>
    /// Сохранение исх. запроса
    /// </summary>
    public async Task OutputRequestSaveAsync(DataSource dataSource, Smev3SaveOutputRequest outputRequest, bool send, CancellationToken cancellationToken)
    {
        // A new argument set is built per call from the DataSource, so calls share nothing but the
        // proxy.
        var arguments = new CommandArguments(dataSource);
        arguments.Add(Smev3SaveOutputRequest.DataSourceParameterName, outputRequest);
        // The send flag travels as its own named argument next to the payload rather than inside
        // it.
        arguments.Add(Smev3SaveOutputRequest.SendParameterName, send);
        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // synchronization context, which avoids deadlocks if a UI thread blocks on this task.
        await m_transportProxy.ExecuteAsync<EmptyResult>(Smev3TransportWS.OutputRequestSaveName, arguments, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Сохранение исх. ответа
    /// </summary>
    public async Task OutputResponseSaveAsync(DataSource dataSource, int link, int linkInRequest, string content, bool send, CancellationToken cancellationToken)
    {
        // This overload carries content. The next two carry a reject code and description, or a
        // status code, description and parameter. They differ only in the Smev3SaveOutputResponse
        // constructor they call.
        var responseSave = new Smev3SaveOutputResponse(link, linkInRequest, content);
        await OutputResponseSaveAsync(dataSource, responseSave, send, cancellationToken).ConfigureAwait(false);
    }

    public async Task OutputResponseSaveAsync(DataSource dataSource, int link, int linkInRequest, string rejectCode, string rejectDescription, bool send, CancellationToken cancellationToken)
    {
        var responseSave = new Smev3SaveOutputResponse(link, linkInRequest, rejectCode, rejectDescription);
        await OutputResponseSaveAsync(dataSource, responseSave, send, cancellationToken).ConfigureAwait(false);
    }

    public async Task OutputResponseSaveAsync(DataSource dataSource, int link, int linkInRequest, string statusCode, string statusDescription, string statusParameter, bool send, CancellationToken cancellationToken)
    {
        var responseSave = new Smev3SaveOutputResponse(link, linkInRequest, statusCode, statusDescription, statusParameter);
        await OutputResponseSaveAsync(dataSource, responseSave, send, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Every response save ends here. Any change to parameter names or to the operation constant
    /// affects all three convenience overloads.
    /// </summary>
    public async Task OutputResponseSaveAsync(DataSource dataSource, Smev3SaveOutputResponse outputRequest, bool send, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(dataSource);
        arguments.Add(Smev3SaveOutputResponse.DataSourceParameterName, outputRequest);
        arguments.Add(Smev3SaveOutputResponse.SendParameterName, send);
        await m_transportProxy.ExecuteAsync<EmptyResult>(Smev3TransportWS.OutputResponseSaveName, arguments, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Установка типа сообщения
    /// </summary>
    public async Task SetInfoTypeAsync(DataSource dataSource, int link, Smev3InfoType infoType, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(dataSource);
        // The same link identifier is sent here and in DeleteAttachmentsAsync, under
        // LinkParameterName.
        arguments.Add(Smev3TransportWS.LinkParameterName, link);
        arguments.Add(Smev3TransportWS.InfoTypeParameterName, infoType);
        await m_transportProxy.ExecuteAsync<EmptyResult>(Smev3TransportWS.SetInformationTypeName, arguments, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Получение списка вложений
    /// </summary>
    public async Task<Dictionary<int, Smev3Attachments>> GetAttachmentsAsync(DataSource dataSource, List<int> links, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(dataSource);
        // Several links go in one call as a list, under a different parameter name from the
        // single-link methods.
        arguments.Add(Smev3TransportWS.LinkListParameterName, links);
        var result = await m_transportProxy.ExecuteAsync<ObjectResult<Dictionary<int, Smev3Attachments>>>(Smev3TransportWS.OutputAttachmentsListName, arguments, cancellationToken).ConfigureAwait(false);
        // The dictionary is unwrapped from ObjectResult and returned as the service produced it.
        return result.Value;
    }

    /// <summary>
    /// Удаление вложений
    /// </summary>
    public async Task DeleteAttachmentsAsync(DataSource dataSource, int link, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(dataSource);
        arguments.Add(Smev3TransportWS.LinkParameterName, link);
        await m_transportProxy.ExecuteAsync<EmptyResult>(Smev3TransportWS.OutputAttachmentsRemoveName, arguments, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Сохранение вложений
    /// </summary>
    public async Task<HtmlResult> AttachmentsSaveAsync(DataSource dataSource, List<Smev3SaveAttachment> attachments, CancellationToken cancellationToken)
    {
        var arguments = new CommandArguments(dataSource);
        arguments.Add(Smev3SaveAttachment.AttachmentsParameterName, attachments);
        // The HtmlResult is returned whole, not unwrapped, so the caller inspects it directly.
        var result = await m_transportProxy.ExecuteAsync<HtmlResult>(Smev3TransportWS.AttachmentsSaveName, arguments, cancellationToken).ConfigureAwait(false);
        return result;
    }
}
