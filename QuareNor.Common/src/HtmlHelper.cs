using System.Text;

namespace QuareNor.Common
{
    /// <summary>
    /// HTML 辅助方法
    /// </summary>
    public class HtmlHelper
    {
        /// <summary>
        /// 返回 count 个 unit 连成的缩进，如 Space(2, "&amp;nbsp;")
        /// </summary>
        public static string Space(int count, string unit)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append(unit);
            }
            return sb.ToString();
        }
    }
}
