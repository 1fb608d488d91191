/*
 * Base page that, once pre-rendering completes, compares Utils.GetMemorySize with the
 * WebConfig.MemorySize limit and, when above it, runs RevokeMemory.ReduceMemoryFootPrint and logs
 * any non-empty message returned.
 */
using System;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using System.Web.UI;

namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 页类
    /// </summary>
    public class BasePager : System.Web.UI.Page 
    {	
        #region 系统方法
        protected override void OnPreRenderComplete(EventArgs e)
        {
            // A limit of zero or less skips the check entirely.
            if (WebConfig.MemorySize > 0)
            {
                if (Utils.GetMemorySize() > WebConfig.MemorySize)
                {
                    string msg = RevokeMemory.ReduceMemoryFootPrint();
                    if (msg != "")
                    {
                        SysManager.LogErrorWriteln(msg);
                    }
                }
            }
            base.OnPreRenderComplete(e);
        }
        #endregion
    }
}
