namespace Allabex.SMU.ROI.RealEstate
{
    /// <summary>
    /// Kind of a real-estate object as the cadastre names it; the number goes to the outcome column type_obj
    /// (0 land, 1 building, 2 flat, 3 capital construction object, which is what <see cref="REObjectType"/> filters on).
    /// </summary>
    public enum REObjectTypeCadastr
    {
        Land = 0,
        Building = 1,
        Flat = 2,
        ConstructionObject = 3,
        Constructions = 4,
        UnfinishedConstruction = 5,
        Unknown = 6,
    }
}
