using System.Collections.Concurrent;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.BackgroundTask;
using Allabex.WebNext.EOD.Types;
using Allabex.WebNext.EOD.Dto;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.WebNext.EOD;

public class EODUtils
{
    /// <summary>
    /// Отправка сообщения клиенту с помощью signalR
    /// </summary>
    public static async Task SendSignalrResponse(string clientId, object res, string methodName)
    {
        var clientProxy = SignalRHub.GetClientProxy(clientId);

        if (clientProxy != null)
            await clientProxy.SendAsync(methodName, res);
    }

    /// <summary>
    /// Получить полное имя директории для сохранения трансформированных файлов
    /// </summary>
    /// <param name="user">Пользователь, который запустил обработку файлов</param>
    /// <param name="taskId">Таск в задачнике для трансформации</param>
    public static string GetFolderName(UserSession user, string taskId)
    {
        string clientId = user.Name;
        taskId = UtilsFile.ReplaceInvalidCharacters(taskId);
        return $"{clientId}_{taskId}";
    }

    /// <summary>
    /// Получения информации о путях до фалов на сервере
    /// </summary>
    public static List<string> GetFilesPaths(List<string> files, string folderName)
    {
        var result = new List<string>();
        foreach (string fileName in files)
        {
            var filePath = PathProvider.IncomesEodFilesPathPhis(folderName, fileName);
            result.Add(Path.GetFullPath(filePath));
        }
        
        return result;
    }
}
