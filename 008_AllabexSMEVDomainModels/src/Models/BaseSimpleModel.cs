/*
 * Lets each derived model fetch a TModel for a data source through SimpleModelProvider, with its
 * three remaining arguments null.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.SMEV.DomainModels.Models
{
    public abstract class BaseSimpleModel<TModel> : SimpleModel
        where TModel : IBaseModel
    {
        public static TModel GetModel(DataSource dataSource) => 
            (SimpleModelProvider.ResolveModel<TModel>(dataSource, null, null, null));
    }
}
