/*
 * Carries the vector ToolboxGrip reports in its Move event: the current cursor position minus the
 * press point, both measured against the grip's reference element.
 */
using System;
using Vector = System.Windows.Vector;

namespace BelraRio.Toolbox
{
    /// <summary>
    /// 工具箱移动事件参数类。
    /// </summary>
    public class MoveEventArgs : EventArgs
    {
        /// <summary>
        /// 初始化新实例。
        /// </summary>
        public MoveEventArgs(Vector offSet)
        {
            this.Offset = offSet;
        }

        #region Properties
        /// <summary>
        /// 获取工具箱移动偏移量。
        /// </summary>
        public Vector Offset
        {
            get;
            // Assigned only by the constructor.
            private set;
        }
        #endregion Properties
    }
}
