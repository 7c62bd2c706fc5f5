namespace Allabex.SMU.DomainObjects.Constants
{
    /// <summary> Константы идентификаторов свойств объектов </summary>
    public static class ObjParamID
    {
        /// <summary> Ссылка услуги </summary>
        public const string AtLinkService = "@LinkService";

        /// <summary> Ссылка учреждения </summary>
        public const string AtLinkMo = "@LinkMo";
    }
}
