/*
 * Builds the dialog body opened by the channel list's generation links, choosing the markup from
 * the type query value. For "show" it renders start and end ID inputs, the channel id in a hidden
 * field and an idle iframe, so generation waits for the button. Every other type renders a
 * progress bar and an iframe that loads CreateFileAjax.aspx at once with the channel id and type.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public class CreateFilePrompt : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litDiv;
        protected System.Web.UI.WebControls.Literal litFrame;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                // Missing values become empty strings, so an absent type falls into the default
                // branch.
                string type = Request.QueryString["type"] == null ? "" : Request.QueryString["type"].Trim();
                string cid = Request.QueryString["cid"] == null ? "" : Request.QueryString["cid"].Trim();
                switch (type)
                {
                    case "show":
                        // The channel id is HTML-encoded because it is written into a quoted value
                        // attribute.
                        litDiv.Text = "开始ID：<input id='idstart' type='text' value='0' style='width:80px;' />&nbsp;&nbsp;结束ID：<input id='idend' type='text' value='0' style='width:80px;' /><input id='cid' type='hidden' value='" + HttpUtility.HtmlEncode(cid) + "' />&nbsp;<input id='iptSubmit' type='button' value=' 生成 ' />";
                        litFrame.Text = "<iframe id='frmCreateFileAjax' src='#' width='100%' height='0' frameborder='0' scrolling='no'></iframe>";
                        break;
                    default:
                        litDiv.Text = "<div class='box'><div class='ibox' style='width:0px;'></div></div><div class='dbox'><label>进度：0%</label><span>正在生成中...</span></div>";
                        // Values are URL-encoded for the query string and then HTML-encoded
                        // because they sit inside a quoted src attribute.
                        litFrame.Text = "<iframe id='frmCreateFileAjax' src='CreateFileAjax.aspx?cid=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(cid)) + "&type=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(type)) + "' width='100%' height='0' frameborder='0' scrolling='no'></iframe>";
                        break;
                }
            }
        }
    }
}
