using System.Collections.Generic;

namespace Allabex.Core.MonoControls {
    /// <summary>
    /// 节点项
    /// </summary>
    public class NodeItem {
        /// <summary>
        /// 代号
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否文件夹类型
        /// </summary>
        public bool IsFolder { get; set; }
        /// <summary>
        /// 提示图表
        /// </summary>
        public System.Drawing.Image Image { get; set; }
        /// <summary>
        /// 数据对象
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// 子节点项目
        /// </summary>
        public List<NodeItem> NodeItems { get { return this.nodeitems; } set { this.nodeitems = value; } }
        /// <summary>
        /// Starts as an empty list so callers can add children without creating it first. The
        /// setter still accepts null, so readers cannot assume a non-null list after assignment.
        /// </summary>
        private List<NodeItem> nodeitems = new List<NodeItem>();
    }
}
