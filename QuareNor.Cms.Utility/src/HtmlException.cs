/*
 * Message-only exception that FileBuilder throws for each failed build, copy or write.
 */
using System;

namespace QuareNor.Cms.Utility
{
    /// <summary>
    /// 生成静态文件出错
    /// </summary>
    public class HtmlException : Exception
    {
        public HtmlException(string message) : base(message)
        {
        }
    }
}
