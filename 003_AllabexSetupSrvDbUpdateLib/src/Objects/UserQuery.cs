/*
 * Carries a question for the user and the reply to it: UpdateTask.AskQuery stores the query,
 * raises OnUserQuery, then waits on its WaitHandle for at most Timeout milliseconds, and SetAnswer
 * fills UserAnswer and UserIndex.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    /// <summary>
    /// Сообщение для пользователя и ответ от него
    /// </summary>
    public class UserQuery
    {
        public int UserAnswer { get; set; }
        public int UserIndex { get; set; }
        public string Message { get; set; }
        public string BtYes { get; set; }
        public string BtNo { get; set; }
        public string Id { get; set; }
        public List<KeyValuePair<string, string>> ValueList { get; set; }
        /// <summary>
        /// Milliseconds passed to WaitOne; 60 * 1000 gives one minute.
        /// </summary>
        public int Timeout { get; set; }

        public UserQuery(int userAnswer = -1, int userIndex = 0)
        {
            UserAnswer = userAnswer;
            UserIndex = userIndex;
            Message = "Диалог проверочного скрипта отключен.";
            BtYes = "Yes";
            BtNo = "No";
            Id = "";
            ValueList = new List<KeyValuePair<string, string>>();
            Timeout = 60 * 1000;
        }

        public UserQuery(string id, string message, string btYes, string btNo, List<KeyValuePair<string, string>> list, int timeout = 60 * 1000)
        {
            // Answer starts at -1, as in the other constructor, until SetAnswer changes it.
            UserAnswer = -1;
            UserIndex = 0;
            Message = message;
            BtYes = btYes;
            BtNo = btNo;
            // The list reference is kept as given, so a null list stays null.
            ValueList = list;
            Id = id;
            Timeout = timeout;
        }

        public void SetAnswer(int userAnswer, int userIndex)
        {
            UserAnswer = userAnswer;
            UserIndex = userIndex;
        }
    }
}
