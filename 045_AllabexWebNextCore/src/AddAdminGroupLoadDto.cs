/*
 * Carries two DataTables and a default formula string as one load result.
 */
using System.Data;

namespace Allabex.WebNext.Core
{
    public class AddAdminGroupLoadDto
    {
        public DataTable variables;
        public DataTable descriptionRows;
        public string defaultFormulaValue;
    }
}
