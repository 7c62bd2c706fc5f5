/*
 * Supplies construction loaders with one helper. It copies floors, underground floors, purpose and
 * name from the construction parameters into objectValues, then adds permitted uses. Null
 * parameters add nothing.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    using System.Collections.Generic;
    using static XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev.TCommonTypesObjectsV02;

    /// <inheritdoc />
    public abstract class ExtractConstructionLoader<T> : EgrnInfoLoader<T>
    {
        #region Methods

        protected void FillParamsConstructionAll(Dictionary<string, object> objectValues, ParamsConstructionAll @params)
        {
            if (@params == null)
                return;

            // Add throws on an existing key, so none of these four keys may already be present in
            // objectValues.
            objectValues.Add("floors", @params.Floors);
            objectValues.Add("underground_floors", @params.UndergroundFloors);
            objectValues.Add("purpose", @params.Purpose);
            objectValues.Add("name", @params.Name);

            FillPermittedUses(objectValues, @params.PermittedUses);
        }

        #endregion
    }
}
