/*
 * Abstract generic base for module models: the constructor only hands the model context to
 * BaseModel, and the static ResolveModel gets the TModel instance for a data source from
 * SimpleModelProvider.
 */
using Allabex.Core.Data;
using Allabex.Core.Data.Expression;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Enums;
using Allabex.Core.DomainModels.Identifiers;
using Allabex.Core.DomainModels.Models;
using Allabex.Core.Utils;
using Allabex.Utilities;
using KS = Allabex.Core.Data.Expression.KeyExpression;
using KT = Allabex.Core.Data.Expression.KeyTable;

namespace Allabex.SMEV.DomainModels.Models
{
    /// <summary>
    /// Базовая модель модуля СЭД.
    /// </summary>
    public abstract class ModuleModel<TModel> : BaseModel where TModel : IBaseModel
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="modelContext">Контескт.</param>
        protected ModuleModel(IModelContext modelContext) : base(modelContext)
        {
        }

        /// <summary>
        /// Получение текущей модели.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        public static TModel ResolveModel(DataSource dataSource)
        {
            // The class's type argument picks the model type to resolve, so each closed
            // ModuleModel<TModel> returns its own TModel for the given data source without any
            // instance being needed.
            return SimpleModelProvider.ResolveModel<TModel>(dataSource);
        }
    }
}
