namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// What every model is made with; models get it from the container and pass it to
    /// <see cref="BaseModel"/>.
    /// </summary>
    public class BaseModelDeps
    {
    }
}
