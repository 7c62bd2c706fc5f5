using System.Drawing;

namespace Allabex.Core.Views.SystemColors
{
    /// <summary>
    /// Colours the forms and grids mark things with: required fields and their labels, rows of the local
    /// store, broken rows and rows with children.
    /// </summary>
    public static class KSColors
    {
        /// <summary>Back colour of a required field.</summary>
        public static Color IsRequiredFieldColor = Color.FromArgb(255, 255, 225);

        /// <summary>Text colour of the label of a required field.</summary>
        public static Color IsRequiredFieldLabelColor = Color.FromArgb(0, 0, 139);

        /// <summary>Back colour of a grid row kept in the local store only.</summary>
        public static Color LocalGridRow = Color.FromArgb(230, 240, 255);

        /// <summary>Text colour of a broken (faulty) row.</summary>
        public static Color RowBraked = Color.Red;

        /// <summary>Text colour of a row that has child rows.</summary>
        public static Color RowWithChildren = Color.FromArgb(0, 0, 128);
    }
}
