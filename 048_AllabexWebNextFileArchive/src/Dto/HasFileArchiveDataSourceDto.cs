namespace Allabex.WebNext.FileArchive.Dto
{
    /// <summary>
    /// Reports whether an archive data source is in use and the access mask for the object.
    /// </summary>
    public class HasFileArchiveDataSourceDto
    {
        /// <summary>
        /// Используется ли источник данных архва
        /// </summary>
        public bool hasDataSource;
        /// <summary>
        /// Маска доступа к объекту
        /// </summary>
        public string accessMask;
    }
}
