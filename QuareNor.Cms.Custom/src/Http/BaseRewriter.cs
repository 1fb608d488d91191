using System.Web;
using QuareNor.Cms;

namespace QuareNor.Cms.Custom.Http
{
    /// <summary>
    /// 基于XML的站点目录重写模块驱动器
    /// </summary>
    public interface IBaseRewriter
    {
        /// <summary>
        /// 重写路径
        /// </summary>
        /// <param name="context">当前请求上下文</param>
        /// <returns>路径是否存在</returns>
        bool RewriterPath(HttpContext context);
    }
    /// <summary>
    /// 基于XML的静态文件URL重写接口
    /// </summary>
    public interface IPicRewriter
    {
        /// <summary>
        /// 重写静态文件
        /// </summary>
        /// <param name="context">当前请求上下文</param>
        /// <returns>路径是否存在</returns>
        bool RewriterFile(HttpContext context);
    }
}
