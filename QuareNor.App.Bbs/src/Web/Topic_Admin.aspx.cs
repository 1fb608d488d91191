/*
 * Admin page that lists forum sections as an indented tree. On first load it checks permission and
 * confirms that the forum model is current and installed. It then binds the sections selected by
 * that model's channel number list to a repeater, and each row is styled by its depth.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.App.Bbs.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;

namespace QuareNor.App.Bbs.Web
{
    /// <summary>
    /// 栏目管理
    /// </summary>
    public partial class Topic_Admin : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptStaticTemplets;

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //权限效验开始
            base.CheckPower();

            //栏目系统模型Id
            //---------------------------
            if (!IsPostBack)
            {
                // This runs only on the first request. If the admin's model is not the forum
                // model, or the forum is not installed, a message is shown and nothing is bound.
                if (BbsConfig.sysModelId == adminer.sys_model_id)
                {
                    if (BbsConfig.assSetuped)
                    {
                        // curNoList must be set before BindData, which passes it to GetBindList
                        // together with the model id.
                        this.curNoList = SysModel.GetSysModelInfoFromDictionary(adminer.sys_model_id).channel_no_list;
                        BindData();              
                    }
                    else
                    {
                        ShowMessager("您未安装论坛系统，请先安装后再使用！");
                    }

                }
                else
                {
                    ShowMessager("当前模型不是论坛模型！");
                }
            }

        }

        private QuareNor.App.Bbs.BLL.Section bllSection = new QuareNor.App.Bbs.BLL.Section();
        protected string curNoList = "";

        private void BindData()
        {
            DataTable dt = bllSection.GetBindList(adminer.sys_model_id, curNoList);

            rptStaticTemplets.DataSource = dt.DefaultView;

            rptStaticTemplets.DataBind();
        }


        protected void rptStaticTemplets_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items have no data row, so only these two item types
            // are styled.
            if ((e.Item.ItemType == ListItemType.AlternatingItem) 
                || (e.Item.ItemType == ListItemType.Item))
            {

                Literal litFirst = (Literal)e.Item.FindControl("litFirst");

                Label labName = (Label)e.Item.FindControl("labName");

                Literal litHasTemplet = (Literal)e.Item.FindControl("litHasTemplet");

                // {0} is the width in pixels, and {1} and {2} are the images placed inside the
                // right-aligned span.
                string style = "<span style=\"width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";

                string image_L1 = "<img src=\"../images/openfolder.gif\" align=\"absmiddle\" />";
                string image_L2 = "<img src=\"../images/folder.gif\" align=\"absmiddle\" />";
                string image_L0 = "<img src=\"../images/t.gif\" align=\"absmiddle\" />";

                DataRowView drv = ((DataRowView)e.Item.DataItem);

                // no_list_len is used as the section's depth, where 1 is a top-level section.
                int preNoListLen = Convert.ToInt32(drv["no_list_len"]);

                // Nested rows get a span whose width is depth times 20; for example, depth 3 gives
                // 60px, so the folder icon sits further right than at depth 2 (40px).
                if (preNoListLen == 1)
                {
                    labName.Font.Bold = true;
                    litFirst.Text = image_L1;
                }
                else
                {
                    //加入样式
                    litFirst.Text = String.Format(style, preNoListLen * 20, image_L0, image_L2);
                }

                

            }
        }
    }
}
