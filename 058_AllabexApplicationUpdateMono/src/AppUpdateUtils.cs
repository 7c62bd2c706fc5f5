/*
 * Extension helpers for the updater: a readable byte-size formatter, a write/read/delete
 * permission probe for a directory, conversion of a plain password into a SecureString, and
 * loading of user accounts from the account file. The probe and the account loader both build
 * their paths from AppUpdateConstants file names. The loader prefers the copy in the download
 * folder over the one in the installed application.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using System.Security;

using Allabex.WCF.UpdateService.Common;
using Allabex.ApplicationUpdate.Mono.Core;

#endregion

namespace Allabex.ApplicationUpdate.Mono
{
   /// <summary>
   /// Предоставляет набор методов расширения для обновления приложения.
   /// </summary>
   public static class AppUpdateUtils
   {
      /// <summary>
      /// Получает размер файла или папки в удобочитаемом виде.
      /// Если значение не 0, будет возвращена текстовая строка, содержащая размер и единицы измерения объема данных.
      /// Если значение равно 0, функция вернет строку "0 байт".
      /// </summary>
      public static string GetFileSizeString(this long size)
      {
         // Units step by 1024 and print one decimal digit, so 1536 gives 1.5 кБ and 1048576 gives
         // 1.0 МБ; zero and negative sizes both reach the final branch.
         if (size >= 1073741824)
            return ((decimal)size / 1024 / 1024 / 1024).ToString("N1") + " ГБ";
         else if (size >= 1048576)
            return ((decimal)size / 1024 / 1024).ToString("N1") + " МБ";
         else if (size >= 1024)
            return ((decimal)size / 1024).ToString("N1") + " кБ";
         else if (size > 0 & size < 1024)
            return ((decimal)size).ToString("N1") + " Б";
         else
            return "0 байт";
      }

      public static void CheckDirectoryUserRights(this string dir)
      {
         // All three checks use the same probe file in dir; only UnauthorizedAccessException is
         // rewrapped with a message naming the failed right, and other I/O errors pass through
         // unchanged.
         string fileName = Path.Combine(dir, AppUpdateConstants.TestFileName);

         try
         {
            using (FileStream f = System.IO.File.Create(fileName)) { };
         }
         catch (System.UnauthorizedAccessException ex)
         {
            throw new Exception(string.Format("Нет прав 'на запись' в каталоге \"{0}\".", dir), ex);
         }

         try
         {
            using (FileStream f = System.IO.File.OpenRead(fileName)) { };
         }
         catch (System.UnauthorizedAccessException ex)
         {
            throw new Exception(string.Format("Нет прав 'на чтение' в каталоге \"{0}\".", dir), ex);
         }

         try
         {
            System.IO.File.Delete(fileName);
         }
         catch (System.UnauthorizedAccessException ex)
         {
            throw new Exception(string.Format("Нет прав 'на удаление' в каталоге \"{0}\".", dir), ex);
         }
      }

      public static SecureString SecurityPasswordString(string password)
      {
         SecureString securePwd = new SecureString();
         // A null password throws here, when foreach enumerates it.
         foreach (char c in password)
            securePwd.AppendChar(c);

         return securePwd;
      }

      public static List<UserAccount> GetUserProfiles(AppInfo appInfo, string downloadDir)
      {
         List<UserAccount> accounts = new List<UserAccount>();

         string path = Path.Combine(downloadDir, AppUpdateConstants.UserAccountFileName);
         // The account file in the download folder wins over the one beside the application; if
         // neither exists, the empty list is returned.
         if (File.Exists(path))
         {
            // Десериализуем
            accounts = AdminTools.DeserializeUserProfile(path, false);
         }
         else
         {
            path = Path.Combine(appInfo.AppPath, AppUpdateConstants.UserAccountFileName);
            if (File.Exists(path))
               accounts = AdminTools.DeserializeUserProfile(path, false);
         }

         return accounts;
      }
   }
}
