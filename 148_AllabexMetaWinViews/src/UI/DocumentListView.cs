using System.Windows.Forms;
using Allabex.Meta.WinViews.KSControls;

namespace Allabex.Meta.WinViews.UI
{
    /// <summary>
    /// The form of a list of documents: the documents in one grid (<see cref="Grid"/>).
    /// </summary>
    public class DocumentListView : Form
    {
        public DocumentListView()
        {
            Grid = new KSGrid2 { Dock = DockStyle.Fill };
            Controls.Add(Grid);
        }

        public KSGrid2 Grid { get; private set; }
    }
}
