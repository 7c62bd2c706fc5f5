/*
 * Finds the presenter class for a dictionary entity code by scanning the executing assembly with
 * reflection. A candidate must be a concrete ISimplePresenter whose direct base type is a
 * constructed BaseDictionaryPresenterTemplate<,>. Its type argument at index 1 must carry a
 * KnownEntityIDAttribute with a matching EntityID. The first match in GetTypes order wins, and
 * BaseDictionaryPresenter itself is the fallback, so a type is always returned.
 */
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Reflection;
using System.Reflection;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    /// <summary>
    /// Базовый словарь
    /// </summary>
    public class BaseDictionaryPresenter : BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>
    {
        /// <summary>
        /// Ключ задачи, для отмены запроса данных
        /// </summary>
        public const string TASK_CANCEL_KEY = "TASK_CANCEL_KEY";

        /// <summary>
        /// Получить типа словаря сущности.
        /// </summary>
        /// <param name="entityId">Код сущности.</param>
        /// <returns>Тип словаря сущности.</returns>
        public static System.Type GetDictPresenter(string entityId)
        {
            // Only the direct base is tested. A class such as SimpleEntityPresenter, which derives
            // from BaseDictionaryPresenter, is never a candidate, while BaseDictionaryPresenter
            // itself can be.
            foreach (Type presenterType in Assembly
                .GetExecutingAssembly()
                .GetTypes()
                .Where(presenterType => !presenterType.IsAbstract && typeof(Allabex.Core.DomainControllers.Abstract.SimplePresenters.ISimplePresenter).IsAssignableFrom(presenterType) && presenterType.BaseType != null && presenterType.BaseType.IsGenericType && presenterType.BaseType.GetGenericTypeDefinition() == typeof(BaseDictionaryPresenterTemplate<,>))
                )
            {
                Type entityType = null;
                if (presenterType.IsSubclassOfGenericTypeDefinition(typeof(BaseDictionaryPresenterTemplate<,>)))
                    entityType = ReflectionHelper.GetGenericArgumentType(typeof(BaseDictionaryPresenterTemplate<,>), presenterType, 1);

                // Attributes are read with inheritance and compared ignoring case, so
                // "dictionary_uchr" matches an EntityID of "DICTIONARY_UCHR".
                if (entityType != null && entityType
                        .GetCustomAttributes(typeof(KnownEntityIDAttribute), true)
                        .OfType<KnownEntityIDAttribute>()
                        .Any(i => String.Equals(entityId, i.EntityID, StringComparison.InvariantCultureIgnoreCase)))
                    return presenterType;
            }

            return typeof(BaseDictionaryPresenter);
        }
    }
}
