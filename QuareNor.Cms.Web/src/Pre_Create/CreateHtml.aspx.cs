/*
 * Lists the channels of the current admin's system model as an indented tree. For each channel it
 * shows links that open CreateHtmlPrompt.aspx, one per kind of page the channel can generate.
 * Page_Load reads the model's channel branch and static-generation flag. BindData then loads the
 * channel-to-template dictionary before binding, because ItemDataBound reads that dictionary for
 * every row. Each channel's dictionary value is scanned for the digits 0 to 3 to decide which
 * links appear, and a red notice replaces the links when none apply.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using System.Data;
using System.Text;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public partial class CreateHtml : AdminPager
    {
        Templet bllTemplet = new Templet();
        Channel bllChannel = new Channel();

        /// <summary>
        /// BindData fills this right before DataBind. Binding rows while it is still null would
        /// make TryGetValue throw in ItemDataBound.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> dic = null;

        /// <summary>
        /// When false, only the dynamic-page link can appear.
        /// </summary>
        protected bool creStatic = false;
        protected string bindNoList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();//判断权限
            if (!IsPostBack)
            {
                // Both fields are set from the model only on first load, which is also the only
                // time binding happens.
                SysModelInfo mod = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id);
                bindNoList = mod.channel_no_list;
                creStatic = mod.is_create_static;
                BindData();
            }
        }

        private void BindData()
        {
            dic = this.bllTemplet.GetHasTempletDictionary();
            System.Data.DataTable dt = this.bllChannel.GetOrderList(bindNoList);
            rptMenuList.DataSource = dt.DefaultView;
            rptMenuList.DataBind();
        }

        protected void rptMenuList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");
                Literal litNewsCount = (Literal)e.Item.FindControl("litNewsCount");
                Literal litExec = (Literal)e.Item.FindControl("litExec");

                HiddenField hidChannelId = (HiddenField)e.Item.FindControl("hidChannelId");

                string cssStyle = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string faImgUrl = "<img src=../images/openfolder.gif align=absmiddle />";
                string folderImgUrl = "<img src=../images/folder.gif align=absmiddle />";
                string lineImgUrl = "<img src=../images/t.gif align=absmiddle />";

                System.Data.DataRowView drv = (System.Data.DataRowView)e.Item.DataItem;
                int noLen = Convert.ToInt32(drv["no_list_len"]);

                if (noLen == 1)
                {
                    labName.Font.Bold = true;
                    litFirst.Text = faImgUrl;
                }
                else
                {
                    litFirst.Text = string.Format(cssStyle, noLen * 20, lineImgUrl, folderImgUrl);
                }

                // The title is escaped for a JavaScript string literal and then for an HTML
                // attribute, because it ends up inside the script of an onclick attribute.
                string title = HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(drv["title"].ToString().Trim()));
                string childCountStr = drv["tcount"].ToString().Trim();
                // A blank tcount counts as zero children.
                int childCount = childCountStr == "" ? 0 : int.Parse(childCountStr);

                string channelExec = "empty";
                // TryGetValue sets channelExec to null when the id has no entry, which discards
                // the initial value. The next line therefore restores the empty marker.
                dic.TryGetValue(drv["id"].ToString(), out channelExec);
                channelExec = channelExec == null ? "empty" : channelExec;

                StringBuilder stb = new StringBuilder();

                if (creStatic)
                {
                    // A link is added only when IndexOf returns a position above 0, so a digit
                    // counts only if it appears after the first character of the channel's value.
                    stb.Append(channelExec.IndexOf("1") > 0 ? "<a href=\"#\" onclick=\"OpenDialog('" + title + "聚合页','CreateHtmlPrompt.aspx?channel_id=" + hidChannelId.Value + "&type=index');\" >聚合</a> | " : "");
                    stb.Append(channelExec.IndexOf("2") > 0 ? "<a href=\"#\" onclick=\"OpenDialog('" + title + "列表页','CreateHtmlPrompt.aspx?channel_id=" + hidChannelId.Value + "&type=list');\" >列表</a> | " : "");
                    stb.Append(channelExec.IndexOf("3") > 0 ? "<a href=\"#\" onclick=\"OpenDialog('" + title + "内容页','CreateHtmlPrompt.aspx?channel_id=" + hidChannelId.Value + "&type=show');\" >内容</a> | " : "");
                }

                stb.Append(channelExec.IndexOf("0") > 0 ? "<a href=\"#\" onclick=\"OpenDialog('" + title + "动态页','CreateHtmlPrompt.aspx?channel_id=" + hidChannelId.Value + "&type=aspx');\" >动态</a> | " : "");

                // Strips the trailing separator step by step: "A | B | " becomes "A | B |", then
                // "A | B ", then "A | B".
                string result = stb.ToString().TrimEnd(new char[] { ' ' }).TrimEnd(new char[] { '|' }).TrimEnd(new char[] { ' ' });


                // A channel with children and no links gets the red unbound-template notice. A
                // leaf channel gets its links, the no-generation text, or the same red notice.
                if (childCount > 0)
                {
                    result = (result != "" ? result : "<font style=\"color:red;\">(未绑定模板文件)</font>");
                }
                else
                {
                    result = result != "" ? (channelExec != "empty") ? result : "无需生成" : "<font style=\"color:red;\">(未绑定模板文件)</font>";
                }

                litExec.Text = result;
                litNewsCount.Text = childCount.ToString();
            }
        }
    }
}
