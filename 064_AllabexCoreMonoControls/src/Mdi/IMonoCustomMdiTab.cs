/*
 * Contract a custom MDI tab provides. It supplies read-only display data such as text, tooltip,
 * width and image source, plus a settable IsMdiTab flag and a Close method.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls.Mdi
{
    public interface IMonoCustomMdiTab
    {
        bool AllowClose { get; }

        MonoDefaultableBoolean HotTrack { get; }

        object UniqueId { get; }

        string Text { get; }

        string ToolTip { get; }

        int TabWidth { get; }

        bool IsMdiTab { get; set; }

        bool HasTabImage { get; }

        MonoImageList ImageList { get; }

        Color ImageTransparentColor { get; }

        void Close();
    }
}
