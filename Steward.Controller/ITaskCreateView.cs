using System;

namespace Steward.Controller
{
    /// <summary>
    /// Fields of a task edit form. TaskController fills them from a Model.Task and copies every one
    /// back into the task on Save, so each property must return the value it was given.
    /// </summary>
    public interface ITaskCreateView
    {
        #region Common Elements
            /// <summary>
            /// 输入的任务
            /// </summary>
            string TaskName { get; set; }
            /// <summary>
            /// 输入的重复性
            /// </summary>
            sbyte Repeatability { get; set; }
            /// <summary>
            /// 输入的启动时间
            /// </summary>
            DateTime StartDate { get; set; }
            /// <summary>
            /// 输入的执行结束时间
            /// </summary>
            DateTime EndDate { get; set; }
            /// <summary>
            /// 输入的备忘录
            /// </summary>
            string Notes { get; set; }
            /// <summary>
            /// 输入的执行人
            /// </summary>
            int? Resolver_ID { get; set; }
            /// <summary>
            /// 输入的执行信息
            /// </summary>
            string ResolveInfo { get; set; }
            /// <summary>
            /// 输入的共享性
            /// </summary>
            sbyte Public { get; set; }
        #endregion
    }
}
