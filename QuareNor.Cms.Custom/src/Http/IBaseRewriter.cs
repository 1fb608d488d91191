using System.Web;

namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// URL转向接口
    /// </summary>
    public interface IBaseRewriter
    {
        /// <summary>
        /// 路径转向
        /// </summary>
        bool RewriterPath(HttpContext context);
    }
}
