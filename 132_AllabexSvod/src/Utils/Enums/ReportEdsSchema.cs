namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How reports are signed with an electronic signature: a simple signature of the report data, in
    /// the (web) client, as a CMS signature of the report's XML, by several signers, on the local client
    /// only, by the operational scheme, or by the Windows certificate store.
    /// </summary>
    public enum ReportEdsSchema
    {
        Simple,
        SignInClient,
        CmsXml,
        MultipleSign,
        OnlyLocalClient,
        Operational,
        SignInWindows
    }
}
