/*
 * Sets up the image upload control from site settings on every request: upload folder, watermark
 * options, thumbnail options and the size limit. Query values a, h, t and s set the full-screen
 * flag, height, client object type and client object string, each empty when absent. CheckPower
 * and CheckReadOnly run first, so the control is configured only after both checks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Pack.Upload;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public class Pre_UploadImage : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected UploadImage uploadimgae;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            CheckReadOnly();
            uploadimgae.UploadPath = SiteConfig.UploadImgPath.Trim();
            uploadimgae.IsWaterImage = SiteConfig.WaterDefault;
            uploadimgae.WaterType = SiteConfig.WaterType;
            uploadimgae.WaterText = SiteConfig.WaterTxt;
            uploadimgae.WaterPath = SiteConfig.WaterImagePath;
            uploadimgae.WaterPostion = SiteConfig.WaterStatus;
            uploadimgae.WaterQuality = SiteConfig.WaterQuality;
            uploadimgae.WaterTrans = SiteConfig.WaterTrans;
            uploadimgae.IsThumbnail = SiteConfig.ThumbnailDefault;
            uploadimgae.ThumbnailSize = SiteConfig.ThumbnailSize;
            uploadimgae.AllowFileLength = SiteConfig.UploadImageSize.ToString();
            uploadimgae.IsFullScreen = Request.QueryString["a"] == null ? "" : Request.QueryString["a"].Trim().ToString();
            // "px" is appended only when h is present, so "300" becomes "300px" and a missing
            // value stays empty.
            uploadimgae.ScreenHeight = Request.QueryString["h"] == null ? "" : Request.QueryString["h"].Trim().ToString() + "px";
            uploadimgae.ClientObjectType = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim().ToString();
            uploadimgae.ClientObjectString = Request.QueryString["s"] == null ? "" : Request.QueryString["s"].Trim().ToString();

        }

        /// <summary>
        /// The upload event is wired to this handler, which takes no action.
        /// </summary>
        protected void uploadimgae_UploadChanged(object sender, System.EventArgs e)
        {

        }
    }
}
