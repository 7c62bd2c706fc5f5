#region Using Directives

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Allabex.WCF.UpdateService.Common;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
   /// <summary>
   /// Содержит информацию о результатах проверки наличия обновлений.
   /// </summary>
   [Serializable]
   public class CheckUpdatesResult
   {
      /// <summary>
      /// Result of an update check. Versions is never null after construction unless set to null;
      /// History, Error and ChangedFiles stay null until they are set.
      /// </summary>
      private CheckUpdatesResultCode _code;
      private List<string> _versions;
      private VersionHistory _history;
      private Exception _error;
      private List<UpdateItemInfo> _changedFiles;
      /// <summary>
      /// Конструктор.
      /// </summary>
      public CheckUpdatesResult()
      {
         Versions = new List<string>();
      }

      /// <summary>
      /// Код состояния, в котором завершилась проверка наличия обновлений.
      /// </summary>
      public CheckUpdatesResultCode Code
      {
         set { _code = value; }
         get { return _code; }
      }

      /// <summary>
      /// Коллекция доступных обновлений для указанного приложения.
      /// Доступные для обновления версии складываются в порядке от минимальной к максимальной.
      /// </summary>
      public List<string> Versions
      {
         // Per the summary, versions are expected in ascending order; this setter does not sort,
         // so callers must supply them ordered.
         set { _versions = value; }
         get { return _versions; }
      }

      /// <summary>
      /// История обновлений. Список файлов и папок, которые сохранялись в истории обновлений по каждой доступной для обновления версии.
      /// </summary>
      public VersionHistory History
      {
         set { _history = value; }
         get { return _history; }
      }

      /// <summary>
      /// Ошибка, возникшая при проверке наличия обновлений.
      /// </summary>
      public Exception Error
      {
         set { _error = value; }
         get { return _error; }
      }

      /// <summary>
      /// Список файлов и папок, которые будут обновлены. 
      /// </summary>
      public List<UpdateItemInfo> ChangedFiles
      {
         set { _changedFiles = value; }
         get { return _changedFiles; }
      }

      /// <summary>
      /// Возвращает состояние операции проверки наличия обновлений.
      /// </summary>
      /// <returns>Код состояния операции проверки наличия обновлений.</returns>
      public override string ToString()
      {
         // Only the code is shown; the versions and the error are left out of the text.
         return string.Format("{0}", Code);
      }
   }
}
