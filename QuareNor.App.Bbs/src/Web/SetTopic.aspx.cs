/*
 * Admin page for editing a topic's title and content. After the AdminPager power check, and when
 * the forum is installed, the first request loads the topic named by the id query value into the
 * text boxes and keeps the id in hidId. The update button reloads the topic by that id, overwrites
 * title and content with the trimmed box values and saves through Topic.Update.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs;

namespace QuareNor.App.Bbs.Web
{
    public class SetTopic : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HiddenField hidId;
        protected TextBox txtTitle;
        protected TextBox txtTopic;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected Button btnUpdate;

        QuareNor.App.Bbs.BLL.Topic bllTopic = new QuareNor.App.Bbs.BLL.Topic();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                if (BbsConfig.assSetuped)
                {
                    BindData();
                }
                else
                {
                    ShowMessager("您未安装论坛系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        private void BindData()
        {
            // A missing id becomes "0". When no topic is found, the boxes stay empty and hidId is
            // not set.
            string id = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            TopicInfo model = this.bllTopic.GetTopicInfo(int.Parse(id));
            if (model != null)
            {
                this.hidId.Value = id;
                this.txtTitle.Text = model.title;
                this.txtTopic.Text = model.content;
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            TopicInfo model = this.bllTopic.GetTopicInfo(int.Parse(this.hidId.Value.Trim()));
            if (model != null)
            {
                model.title = this.txtTitle.Text.Trim();
                model.content = this.txtTopic.Text.Trim();

                // Reloading the topic before saving means only title and content change. Every
                // other column keeps its stored value.
                if (this.bllTopic.Update(model))
                {
                    ShowMessager("修改成功！", Type_Message.Ok);
                }
                else
                {
                    ShowMessager("修改失败！", Type_Message.Error);
                }
            }
        }
    }
}
