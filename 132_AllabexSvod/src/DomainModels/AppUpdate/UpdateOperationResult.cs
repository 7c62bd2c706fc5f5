namespace Allabex.Svod.DomainModels.AppUpdate
{
    /// <summary>
    /// The result of one step of an application update: its code.
    /// </summary>
    public class UpdateOperationResult<TCode>
    {
        public UpdateOperationResult(TCode code)
        {
            Code = code;
        }

        public TCode Code { get; }
    }
}
