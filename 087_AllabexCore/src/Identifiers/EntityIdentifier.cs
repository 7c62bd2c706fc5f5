namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Identifies an entity (a kind of object of the application, e.g. "SVOD_USER_REQUEST_LIST")
    /// by its code.
    /// </summary>
    public class EntityIdentifier
    {
        public EntityIdentifier(string entityID)
        {
            EntityID = entityID;
        }

        public string EntityID { get; private set; }

        /// <summary>
        /// The entity code the identifier was built from (the same as <see cref="EntityID"/>).
        /// </summary>
        public string Value => EntityID;

        public override bool Equals(object obj)
        {
            var other = obj as EntityIdentifier;
            return other != null && string.Equals(EntityID, other.EntityID);
        }

        public override int GetHashCode()
        {
            return EntityID == null ? 0 : EntityID.GetHashCode();
        }

        public override string ToString()
        {
            return EntityID;
        }
    }
}
