/*
 * Forces a full garbage collection and reports failure as a message instead of throwing.
 */
using System;

namespace QuareNor.Common
{
    /// <summary>
    /// 释放内存
    /// </summary>
    public class RevokeMemory
    {
        /// <summary>
        /// 强制回收内存；成功返回空字符串，否则返回错误信息
        /// </summary>
        public static string ReduceMemoryFootPrint()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The second collection reclaims objects whose finalizers ran during the wait.
                GC.Collect();
                return "";
            }
            catch (Exception ex)
            {
                return "释放内存失败：" + ex.Message;
            }
        }
    }
}
