/*
 * Builds the prompt shown while static HTML pages are generated, choosing its markup from the type
 * query value. The "id" type gets start and end ID inputs and a button, with an iframe whose
 * address is only '#'. The "show" type gets a progress bar and label. Any other type shows a
 * loading image. The last two point a hidden iframe at CreateHtmlAjax.aspx and pass on the channel
 * and type.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public class CreateHtmlPrompt : AdminPager
    {
        protected HtmlForm form1;
        protected Literal litDiv;
        protected Literal litFrame;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string type = Request.QueryString["type"] == null ? "" : Request.QueryString["type"].Trim();
                string channelid = Request.QueryString["channel_id"] == null ? "" : Request.QueryString["channel_id"].Trim();
                switch (type)
                {
                    case "id":
                        // The iframe source is '#', so loading this prompt sends no generation
                        // request for an ID range.
                        litDiv.Text = "开始ID：<input id='idstart' type='text' value='0' style='width:80px;' />&nbsp;&nbsp;结束ID：<input id='idend' type='text' value='0' style='width:80px;' />&nbsp;<input id='iptSubmit' type='button' value=' 生成 ' />";
                        litFrame.Text = "<iframe id='frmCreateHtmlAjax' src='#' width='100%' height='0' frameborder='0' scrolling='no'></iframe>";
                        break;
                    case "show":
                        // The inner box starts at zero width and the label at 0% with range 0-0,
                        // the starting state of the progress display.
                        litDiv.Text = "<div class='box'><div class='ibox' style='width:0px;'></div></div><div class='dbox'><label>进度：0%</label><span>ID范围：0-0</span></div>";
                        // Both values are URL-encoded before they go into the iframe address, so a
                        // channel id containing & or = stays a single parameter value.
                        litFrame.Text = "<iframe id='frmCreateHtmlAjax' src='CreateHtmlAjax.aspx?channel_id=" + HttpUtility.UrlEncode(channelid) + "&type=" + HttpUtility.UrlEncode(type) + "' width='100%' height='0' frameborder='0' scrolling='no'></iframe>";
                        break;
                    default:
                        litDiv.Text = "正在生成请稍后：<img src=\"../images/loading.gif\" />";
                        litFrame.Text = "<iframe id='frmCreateHtmlAjax' src='CreateHtmlAjax.aspx?channel_id=" + HttpUtility.UrlEncode(channelid) + "&type=" + HttpUtility.UrlEncode(type) + "' width='100%' height='0' frameborder='0' scrolling='no'></iframe>";
                        break;

                }
            }
        }
    }
}
