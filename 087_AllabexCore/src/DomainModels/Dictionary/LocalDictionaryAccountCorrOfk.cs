namespace Allabex.Core.DomainModels.Dictionary
{
    /// <summary>
    /// Local dictionary of accounts of the correspondents of the treasury (OFK).
    /// </summary>
    public class LocalDictionaryAccountCorrOfk : LocalDictionary
    {
        public override string Code => "ACCOUNT_CORR_OFK";
    }
}
