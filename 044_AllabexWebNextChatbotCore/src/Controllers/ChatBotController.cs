/*
 * Serves the chatbot front end by forwarding each request to ChatBotService. Chats are created and
 * listed per user through the current session's user id, while chat retrieval and ratings are
 * addressed by chat or query id plus bot name. Answers stream back as server-sent events, written
 * one message at a time. Checking whether the chatbot is enabled can also push the user's
 * documents to the service as a side effect.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.DomainObjects.ChatBot;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.ChatBot.Service;
using Allabex.WebNext.ChatBot.Dto;
using Newtonsoft.Json;
using System;
using System.Threading;
using Allabex.Core.DomainObjects.Adapters;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Allabex.WebNext.ChatbotCore.Controllers
{
    public class ChatBotController : BaseController
    {
        private readonly ChatBotService m_chatBotService;

        public ChatBotController(ChatBotService chatBotService, BaseControllerDeps deps) : base(deps)
        {
            m_chatBotService = chatBotService;
        }

        public int GetPageSize()
        {
            return m_chatBotService.GetPageSize();
        }

        /// <summary>
        /// The enabled flag is read first and returned unchanged; document upload depends only on
        /// the identify action setting, not on that flag.
        /// </summary>
        public async Task<bool> IsEnabledChatBot([FromServices] ChatBotAdapter chatBotAdapter, CancellationToken cancellationToken)
        {
            var enabled = m_chatBotService.IsEnabled();
            if (m_chatBotService.IsIdentifyActionEnabled())
            {
                var userDocs = await chatBotAdapter.GetUserDocumentsAsync(cancellationToken: cancellationToken);
                // Skips the call when the user has no documents; otherwise the whole list is sent
                // as one JSON string tagged with the session id.
                if (userDocs.Count > 0)
                {
                    await m_chatBotService.SendUserDocumentsToChatBot(cancellationToken, UserSession.Id, JsonConvert.SerializeObject(userDocs));
                }
            }
            return enabled;
        }

        public async Task<object> CreateChatChatBot(string name, string chatBotName, CancellationToken cancellationToken)
        {
            return await m_chatBotService.CreateChatAsync(UserSession.Id.ToString(), name, chatBotName, cancellationToken);
        }

        public async Task SendMessageStream(bool force, int chatId, string query, string chatBotName, CancellationToken cancellationToken)
        {
            // Event-stream headers with caching disabled keep the connection open, so the browser
            // reads messages as they arrive.
            Response.Headers.Add("Content-Type", "text/event-stream");
            Response.Headers.Add("Cache-Control", "no-cache");
            Response.Headers.Add("Connection", "keep-alive");

            // A cancelled token, such as from a client disconnect, ends the stream quietly; other
            // exceptions still propagate.
            try
            {
                var generator = m_chatBotService.QueryStreamAsync(force, chatId, query, chatBotName, cancellationToken);

                await foreach (var message in generator)
                {
                    // The trailing blank line ends each event in the event-stream format.
                    await Response.WriteAsync(message + "\n\n", cancellationToken);

                    // Flushing after every write pushes each event out at once rather than leaving
                    // it buffered until the response ends.
                    await Response.Body.FlushAsync(cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        public async Task<object> ChatListChatBot(CancellationToken cancellationToken)
        {
            return await m_chatBotService.ChatListAsync(UserSession.Id.ToString(), cancellationToken);
        }

        public async Task<object> PostUsefulRate(int queryId, bool usefulRate, string chatBotName, CancellationToken cancellationToken)
        {
            return await m_chatBotService.IsUsefulRateAsync(queryId, usefulRate, chatBotName, cancellationToken);
        }

        public List<ArticleInfo> GetArticlesInfo()
        {
            return m_chatBotService.GetArticlesInfo();
        }

        public async Task<object> GetChatChatBot(int chatId, int pageNumber, string chatBotName, CancellationToken cancellationToken)
        {
            return await m_chatBotService.GetChatAsync(chatId, pageNumber, chatBotName, cancellationToken: cancellationToken);
        }

        [HttpGet]
        public string GetBugTracking()
        {
            return m_chatBotService.GetBugTracking();
        }

        [HttpGet]
        public string GetHelpTopic()
        {
            return m_chatBotService.GetHelpTopic();
        }
    }
}
