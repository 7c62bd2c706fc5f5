using Allabex.Meta.DomainObjects;

namespace Allabex.Meta.Views.Controls
{
    /// <summary>
    /// A grid control of a document form; its own schema (with the schemas of its columns) is GridSchema.
    /// </summary>
    public interface IGridControl
    {
        ControlSchema2 GridSchema { get; set; }
    }
}
