namespace Allabex.SMEV.DomainObjects.Constants
{
    /// <summary>
    /// Индификаторы маркеров базы данных.
    /// </summary>
    public static class DbMarkerID
    {
        /// <summary>
        /// Known value of the DB_MARKER setting, compared as an exact lowercase string.
        /// </summary>
        public const string LIPECKAYA_OBLAST = "lipeckaya_oblast";
    }
}
