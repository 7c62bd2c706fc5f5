/*
 * Declares a task, ClearSvodCache, that asks for confirmation first and does nothing on Cancel. On
 * OK it clears CacheHelper's cache unless the configured CacheStorageType is None, then clears the
 * current DictionaryStorage in either case.
 */
using Allabex.Core.Storage.Base;
using Allabex.Core.DomainModels.Storage;

using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Configuration;
using Allabex.Webservice.Lib;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Представляет задачу, сбрасывающую кэш на сервере
    /// </summary>
    public static class ClearCacheTask
    {
        /// <summary>
        /// Сбросить кэш на сервере
        /// </summary>
        [Task("ClearSvodCache", "Очистка кэша")]
        public static void ClearSvodCache()
        {
            if (ChooseBox.Show(string.Format("Вы действительно хотите очистить кэш?"),
                           "Внимание", ChooseBoxButtons.OkCancel, ChooseIcons.Question, ChooseBoxDefaultButton.First) == ChooseBoxDialogResult.Ok)
            {
                if (SystemSettings.Instance.CacheStorageType != CacheStorageType.None)
                {
                    CacheHelper<object>.ClearCache(true);
                }
                DictionaryStorage.Current.Clear();
            }
        }
    }
}
