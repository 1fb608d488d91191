/*
 * Switches the site's template directory and then regenerates every page in the template list,
 * reporting progress to the parent of the frame that loads it. Page_Load first stores the tmp
 * query value through SetTempletDir and runs CreateAspxs only when that returns an empty string.
 * CreateAspxs writes and flushes one script per template to redraw a progress bar in the parent's
 * loading element. It then returns a summary, which Page_Load writes into that same element before
 * calling the parent's closeTmp.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using System.Text;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class SetTempletAjax : QuareNor.Cms.Page.AdminPager
    {
        private Templet bllTemplet = new Templet();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string tmp = Request.QueryString["tmp"] == null ? "" : Request.QueryString["tmp"].Trim();
                // An empty result counts as success; any other text, including the "error"
                // returned for an empty tmp, shows the failure message.
                string res = SetTempletDir(tmp);
                if (res == "")
                {
                    string strResult = CreateAspxs();
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"" + strResult + "\";</script>");
                    // Each Flush sends the script to the browser at once instead of at the end of
                    // the response.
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

        /// <summary>
        /// 设置模板目录
        /// </summary>
        /// <param name="templetdir">目录名</param>
        /// <returns></returns>
        private string SetTempletDir(string templetdir)
        {
            CheckReadOnly();
            // The default result is non-empty, so an empty directory name is reported as failure
            // without touching the settings.
            string msg = "error";
            if (templetdir != "")
            {
                NameValue val = new NameValue("/configs/templetdir", templetdir);
                NameValue[] valArr ={ val };
                msg = WebSeting.Update(valArr);
            }
            return msg;
        }

        /// <summary>
        /// 生成页面
        /// </summary>
        /// <returns></returns>
        private string CreateAspxs()
        {
            CheckReadOnly();
            string res = "";
            try
            {
                StringBuilder errors = new StringBuilder();
                DataTable dt = bllTemplet.GetList(-1, -1, 1);
                int totalCount = dt.Rows.Count;
                int cur = 0;
                int error = 0;
                foreach (DataRow myRow in dt.Rows)
                {
                    #region Create Loop
                    cur++;
                    // Progress as a fraction of rows done: the 3rd of 8 rows gives 0.375, so scale
                    // is 37 and the bar is 74 pixels wide. With no rows the loop never runs, so
                    // totalCount is never used as a zero divisor.
                    double tempDouble = Convert.ToDouble(cur) / Convert.ToDouble(totalCount);
                    int scale = (int)(tempDouble * 100);

                    bool _is_ziphtml = false;
                    bool _is_create_static = false;
                    string _err_result = "";


                    // Whether pages are built as static files and zipped comes from the
                    // administrator's system model, not from the template row.
                    SysModelInfo sysModelModel = BLL.SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id);

                    _is_create_static = sysModelModel.is_create_static;
                    _is_ziphtml = sysModelModel.is_ziphtml;

                    FileBuilder filebuilder = new FileBuilder();
                    filebuilder.SysModelId = adminer.sys_model_id;
                    filebuilder.ChannelId = int.Parse(myRow["channel_id"].ToString());
                    filebuilder.FileCreatePath = myRow["file_create_path"].ToString();
                    filebuilder.FilePath = myRow["file_path"].ToString();
                    filebuilder.FileName = myRow["file_name"].ToString();
                    filebuilder.FileExtName = myRow["file_ext_name"].ToString();
                    filebuilder.IsZipFile = _is_ziphtml;

                    // Types 1 and 2 are built only when the model allows static generation, while
                    // type 0 is always built; any other type leaves _err_result empty and counts
                    // as built.
                    if (_is_create_static)
                    {
                        if (myRow["type"].ToString() == "1")
                        {
                            _err_result = PageBuilder.CreateStatic(filebuilder, 1);
                        }
                        if (myRow["type"].ToString() == "2")
                        {
                            _err_result = PageBuilder.CreateStatic(filebuilder, 2);
                        }

                    }
                    if (myRow["type"].ToString() == "0")
                    {
                        _err_result = PageBuilder.CreateStatic(filebuilder, 0);
                    }
                    // A non-empty result from PageBuilder.CreateStatic is taken as that row's
                    // error text and collected for the summary.
                    if (_err_result != "")
                    {
                        errors.Append("<br>" + _err_result);
                        error++;
                    }
                    Response.Write("<script>parent.document.getElementById(\"loading\").innerHTML=\"<div class='box'><div class='ibox' style='width:" + (scale * 2).ToString() + "px;'></div></div><div class='dbox'><label>进度：" + scale.ToString() + "%</label><span>正在切换...</span></div>\";</script>\n");
                    Response.Flush();
                    #endregion
                }
                if (error != 0)
                {
                    // 10 rows with 2 errors report 8 built and 2 not built, followed by the
                    // collected messages.
                    res = "已生成" + (totalCount - error).ToString() + "组模板，未生成" + error.ToString() + "组模板" + errors.ToString();
                }
                else
                {
                    res = "生成模板成功，共生成" + totalCount.ToString() + "组模板！";
                }
            }
            catch (Exception err)
            {
                // Any exception ends the run; its message and stack trace go through
                // SwapErrorString so they can sit inside the double-quoted script string.
                res = SwapErrorString("生成模板错误：" + err.Message + err.StackTrace);
            }
            return res;
        }

        /// <summary>
        /// 替换交换回车符,反斜杠,引号,避免生成js出错
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        private string SwapErrorString(string error)
        {
            // Backslashes become slashes, double quotes become single quotes and CRLF pairs become
            // <br>, so the text neither closes the JavaScript string literal nor splits it across
            // lines.
            return error.Replace("\\", "/").Replace("\"", "'").Replace("\r\n", "<br>");
        }
    }

}
