/*
 * Switches the site to another template directory and regenerates its static pages. Progress is
 * streamed to the parent frame as script tags. Page_Load reads "tmp", and SetTempletDir writes it
 * into the site config. Only when that write succeeds does CreateSite walk the template records
 * and call PageHelper.CreateFile for each eligible one, flushing a progress bar after each. The
 * final summary is then written into the parent's "loading" element, and the parent's closeTmp is
 * called in both outcomes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using System.Data;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public partial class SetTempletAjax : AdminPager
    {
        Templet bllTemplet = new Templet();
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string templetdir = Request.QueryString["tmp"] == null ? "" : Request.QueryString["tmp"].Trim();
                if (SetTempletDir(templetdir))
                {
                    string result = CreateSite();
                    // The result lands inside a double-quoted script string. The error path passes
                    // through SwapErrorString so it has no raw double quotes or line breaks.
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"" + result + "\";</script>");
                    Response.Flush();
                    Response.Write("<script>parent.closeTmp();</script>");
                    Response.Flush();
                }
                else
                {
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"生成模板失败！\";</script>");
                    Response.Flush();
                    Response.Write("<script>parent.closeTmp();</script>");
                    Response.Flush();
                }
            }
        }

        #region 设置模板目录
        /// <summary>
        /// 设置模板目录
        /// </summary>
        private bool SetTempletDir(string templetdir)
        {
            CheckReadOnly();
            // An empty directory name writes nothing to the config.
            if (templetdir == "") return false;

            List<NameValue> list = new List<NameValue>();
            // A single name/value pair targets the templetdir node under configs in the site
            // config.
            list.Add(new NameValue("/configs/templetdir", templetdir));
            return XmlWriter_SiteConfig.Update(list);

        }
        #endregion

        #region 生成整站
        /// <summary>
        /// 生成整站
        /// </summary>
        private string CreateSite()
        {
            CheckReadOnly();
            string result = "";
            try
            {
                DataTable dtTemplet = bllTemplet.GetList(-1, -1, 1);
                // All channels are loaded once, then matched to each template with
                // DataTable.Select.
                DataTable dtChannel = new Channel().GetOrderList("");
                if (dtTemplet.Rows.Count == 0)
                {
                    return "生成错误，模板记录为空！";
                }
                StringBuilder logString = new StringBuilder();
                int number = 0;
                int falsenumber = 0;
                // The progress percentage divides by every template row, skipped ones included.
                // With 10 rows of which 2 are skipped, the last generated template shows 80%.
                int countnumber = dtTemplet.Rows.Count;
                foreach (DataRow dr in dtTemplet.Rows)
                {
                    int type = int.Parse(dr["type"].ToString());
                    if (type == (int)Enums.TempletType.tags)//如果是标签模板
                    {
                        continue;
                    }
                    // Templates whose channel id matches no channel row are logged and skipped.
                    DataRow[] drChannel = dtChannel.Select("id=" + dr["channel_id"].ToString());
                    if (drChannel.Length == 0)
                    {
                        logString.Append("栏目" + dr["channel_id"].ToString() + "为空！" + "<br>");
                        continue;
                    }
                    DataRow drm = drChannel[0];
                    // When a channel is not set to generate static pages, only its list and main
                    // templates are skipped. Other template types are still generated.
                    if (drm["is_create_static"].ToString() != "1")
                    {
                        if (type == (int)Enums.TempletType.list || type == (int)Enums.TempletType.main)
                        {
                            logString.Append("栏目" + dr["channel_id"].ToString() + "没有设置生成静态！" + "<br>");
                            continue;
                        }
                    }
                    number++;
                    double numbers = Convert.ToDouble(number) / Convert.ToDouble(countnumber);
                    // Three of eight gives 0.375, so 37%. The bar is drawn 2 px per percent, here
                    // 74 px wide.
                    int intProg = (int)(numbers * 100);
                    FileBuilder mf = new FileBuilder();
                    mf.ChannelId = int.Parse(dr["channel_id"].ToString());
                    mf.FileCreatePath = dr["file_create_path"].ToString();
                    mf.FilePath = dr["file_path"].ToString();
                    mf.FileName = dr["file_name"].ToString();
                    mf.FileExtName = dr["file_ext_name"].ToString();
                    mf.IsZipFile = drm["is_ziphtml"].ToString() == "1";
                    // An empty return means success. Any other text is appended to the log and
                    // counted as a failure.
                    string create = PageHelper.CreateFile(mf, type);
                    if (create != "")
                    {
                        logString.Append("<br>" + create);
                        falsenumber++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"" + "<div class='box'><div class='ibox' style='width:" + (intProg * 2).ToString() + "px;'></div></div>" + "<div class='dbox'>" + "<label>进度：" + intProg + "%</label>" + "<span>正在切换...</span>" + "</div>\"" + ";</script>\n");
                    Response.Flush();
                }
                if (falsenumber != 0)
                {
                    // The generated count is the total rows minus failures, so skipped templates
                    // are counted on the generated side.
                    result = "已生成" + (countnumber - falsenumber).ToString() + "组模板，未生成" + falsenumber + "组模板" + logString.ToString();
                }
                else
                {
                    result = "生成模板成功，共生成" + countnumber.ToString() + "组模板！";
                }
            }
            catch (Exception err)
            {
                // Both the message and the stack trace are passed through SwapErrorString before
                // being returned.
                result = SwapErrorString("生成模板错误：" + err.Message + err.StackTrace);
            }
            return result;
        }
        #endregion

        #region SwapErrorString
        private string SwapErrorString(string error)
        {
            // Turns backslashes into slashes, double quotes into single quotes, and CRLF into
            // <br>, so the text can sit inside the double-quoted JavaScript string written by
            // Page_Load.
            return error.Replace("\\", "/").Replace("\"", "'").Replace("\r\n", "<br>");
        }
        #endregion
    }
}
