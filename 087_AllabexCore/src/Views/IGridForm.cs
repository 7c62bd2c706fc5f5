namespace Allabex.Core.Views
{
    /// <summary>
    /// A view with a grid whose rows can be checked by the grid commands.
    /// </summary>
    public interface IGridForm
    {
        void CheckGrid(CheckingMode mode);
    }
}
