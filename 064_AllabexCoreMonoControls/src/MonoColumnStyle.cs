/*
 * Column style for a table layout whose width lives in the inherited Size value.
 */
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls {
    public class MonoColumnStyle : MonoTableLayoutStyle {
        public MonoColumnStyle() {
        }
        public MonoColumnStyle(MonoSizeType sizeType) {
            this.SizeType = sizeType;
        }
        public MonoColumnStyle(MonoSizeType sizeType, float width) {
            this.SizeType = sizeType;
            this.Width = width;
        }
        /// <summary>
        /// Width has no storage of its own, so it and the base Size always read and change the same
        /// value.
        /// </summary>
        public float Width {
            get { return this.Size; }
            set { this.Size = value; }
        }
    }
}
