/*
 * Supplies the page markup with a map's starting coordinates, size and target id. Longitude and
 * latitude come from SiteConfig.MapLnglat; the size and target come from the query string.
 * CheckReadOnly runs on every load before anything is read.
 */
using System;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public class Pre_UpdateMapLnglat : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected string maplng = "";//地图经度
        protected string maplat = "";//地图纬度
        protected string width = "";//宽度
        protected string height = "";//高度
        protected string tarid = "";//目标菜单
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            CheckReadOnly();

            string[] maplnglat = SiteConfig.MapLnglat.Split(',');
            // MapLnglat must have exactly two comma-separated parts; for example, "116.4,39.9"
            // gives longitude 116.4 and latitude 39.9, and any other shape leaves both empty.
            if (maplnglat.Length == 2)
            {
                maplng = maplnglat[0];
                maplat = maplnglat[1];
            }

            // A missing w or h falls back to 600 or 300; a value that is present, even if empty or
            // non-numeric, is used as given.
            width = Request.QueryString["w"] == null ? "600" : Request.QueryString["w"];
            height = Request.QueryString["h"] == null ? "300" : Request.QueryString["h"];
            tarid = Request.QueryString["s"] == null ? "" : Request.QueryString["s"];
        }
    }
}
