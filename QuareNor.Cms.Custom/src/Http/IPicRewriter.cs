/*
 * Replacement hook that PicHandler calls instead of its built-in serving.
 */
using System.Web;

namespace QuareNor.Cms.Custom.Http
{
    public interface IPicRewriter
    {
        bool RewriterFile(HttpContext context);
    }
}
