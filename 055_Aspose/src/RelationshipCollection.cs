using System.Collections;

/// <summary>
/// Holds all Relationships of a Part, indexed both by Id and by target and type.
/// </summary>
internal sealed class RelationshipCollection : IEnumerable
{
    #region Constructor

    /// <summary> Creates an empty collection for the part at the given location.
    /// 
    /// </summary>
    public RelationshipCollection(string partUriLocation)
    {
        // The part location kept here is the base that external targets are resolved against in
        // GetOrAddId.
        m_baseURIPath = partUriLocation;
        m_byIdRelationships = new RelationshipTable(true);
        m_bySourceAndTypeRelationships = new RelationshipTable(false);
    }

    #endregion

    #region Methods

    /// <summary> Returns the Id of the Relationship with the given type and target,
    /// adding a new Relationship if there is none.
    /// 
    /// </summary>
    /// <param name="relationshipType">relationshipType
    /// 
    /// </param>
    /// <param name="targetUri">URI to the resource
    /// 
    /// </param>
    /// <param name="isInternalTarget">isInternalTarget
    /// 
    /// </param>
    /// <returns> The Id of the Relationship.
    /// 
    /// </returns>
    public string GetOrAddId(string relationshipType, string targetUri, bool isInternalTarget)
    {
        // The target is brought to one form before the lookup, so the same resource given in
        // different spellings maps to one Relationship.
        if (isInternalTarget)
        {
            if (PathUtility.smethod_6(targetUri))
            {
                targetUri = "file:///" + targetUri;
                targetUri = PathUtility.smethod_15(targetUri);
            }
        }
        else
        {
            targetUri = PackageUriResolver.smethod_1(m_baseURIPath, targetUri);
        }
        // Check existing relation
        Relationship existingRelationship = (Relationship)m_bySourceAndTypeRelationships[PackUriHelper(targetUri, relationshipType)];

        if (existingRelationship != null)
            return existingRelationship.method_0();

        // Ids start from the size of the target-and-type table: with two entries the new Id is "rId3",
        // or the next free number if that Id is already taken.
        int next = m_bySourceAndTypeRelationships.Count + 1;
        string id = "rId" + next;
        while (m_byIdRelationships[id] != null)
            id = "rId" + (++next);
        AddRelationship(id, relationshipType, targetUri, isInternalTarget);
        return id;
    }

    /// <summary>
    /// Add new Relationship to this Collection, with specified Id.
    /// </summary>
    /// <param name="id">Relationship Id</param>
    /// <param name="relationshipType">relationshipType</param>
    /// <param name="targetUri">URI to the resource</param>
    /// <param name="isInternalTarget">isInternalTarget</param>
    public void AddRelationship(string id, string relationshipType, string targetUri,
        bool isInternalTarget)
    {
        Relationship relationship = new Relationship(id, relationshipType, targetUri,
            isInternalTarget);

        // Add relationship to both hashstores.
        m_byIdRelationships[id] = relationship;
        // Both tables must be updated together, or lookups by Id and by target and type fall out
        // of step.
        m_bySourceAndTypeRelationships[PackUriHelper(targetUri, relationshipType)] = relationship;
    }

    /// <summary>
    /// Remove a relationship
    /// </summary>
    /// <param name="relationshipId">Id of the relationship to remove</param>
    public void RemoveRelationship(string relationshipId)
    {
        // Both entries go from the two tables so the collection stays consistent.
        Relationship relationship = GetById(relationshipId);
        m_byIdRelationships.Remove(relationship.method_0());
        m_bySourceAndTypeRelationships.Remove(relationship.method_2());
    }

    /// <returns> The Relationship with the given Id in this collection.
    /// 
    /// </returns>
    public Relationship GetById(string id)
    {
        return (Relationship)m_byIdRelationships[id];
    }

    /// <returns> The first Relationship of a given type in this collection.
    /// 
    /// </returns>
    public Relationship FindByType(string relationshipType)
    {
        // Scans the values in the order the Id table returns them and gives back the first match,
        // or null when no Relationship has that type.
        IEnumerator enumerator = m_byIdRelationships.GetValueList().GetEnumerator();
        Relationship rel;
        while (enumerator.MoveNext())
        {

            rel = (Relationship)enumerator.Current;
            if (rel.method_1() == relationshipType)
            {
                return rel;
            }
        }
        return null;
    }

    /// <summary>
    /// Clients call this to get enumerator for Relationship
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return m_byIdRelationships.GetValueList().GetEnumerator();
    }

    /// <returns> The number of relationships
    /// 
    /// </returns>
    public int GetCount()
    {
        return m_byIdRelationships.Count;
    }

    public string GetBaseUri()
    {
        return m_baseURIPath;
    }

    private string PackUriHelper(string targetUri, string relationshipType)
    {
        // Target and type are joined with no separator: target "a/b" with type "t" gives "a/bt".
        return string.Format("{0}{1}", targetUri, relationshipType);
    }

    #endregion

    #region Members

    private readonly string m_baseURIPath;

    /// <summary> Hash of the relationships by id.
    /// 
    /// </summary>
    private readonly RelationshipTable m_byIdRelationships;

    /// <summary> Hash of the relationships by target and type.
    /// 
    /// </summary>
    private readonly RelationshipTable m_bySourceAndTypeRelationships;

    #endregion
}
