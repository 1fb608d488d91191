/*
 * Edits a system model record chosen by the numeric "id" query value. Page_Load reloads the record
 * into sInfo on every request, so the click handler changes the same object that InitData
 * displayed on first load. btnUpdate_Click copies the form back onto sInfo and calls Update. It
 * then returns to the list, goes to the saved referrer, or shows a message. The two HTML boxes are
 * styled hidden on each request.
 */
using System;

using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_SysModel
{
	public class Edit : AdminPager
	{
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtSysModelId;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.TextBox txtDynArticlePath;
        protected System.Web.UI.WebControls.TextBox txtExtNavHtml;
        protected System.Web.UI.WebControls.TextBox txtSearchHtml;
        protected System.Web.UI.WebControls.TextBox txtSearchFields;
        protected System.Web.UI.WebControls.RadioButtonList rblDynArticleIseditHtml;
        protected System.Web.UI.WebControls.RadioButtonList rblEnable;
        protected System.Web.UI.WebControls.Button btnUpdate;
        protected System.Web.UI.WebControls.HiddenField hidReferrer;

        /// <summary>
        /// infoId stays 0 when "id" is missing or not an integer, because int.TryParse sets its out
        /// value to 0 on failure.
        /// </summary>
        private int infoId = 0;
        SysModel bllSysModel = new SysModel();
        /// <summary>
        /// Reloaded on every request, postbacks included, so nothing about the record has to
        /// survive between requests.
        /// </summary>
        SysModelInfo sInfo = null;
        /// <summary>
        /// Set in InitData from whether the stored ext nav and search HTML are non-empty; a null
        /// value also gives true, since null is not equal to "". Being protected, both flags can be
        /// read from the page markup.
        /// </summary>
        protected bool extNavFlag = false;
        protected bool seaHtmlFlag = false;

		protected void Page_Load(object sender, EventArgs e)
		{
            CheckPower();
            int.TryParse(Request.QueryString["id"], out infoId);
            sInfo = bllSysModel.GetSysModelInfo(infoId);
            
            // 不打开
            txtExtNavHtml.Attributes.Add("style", "display:none;");
            // Both HTML boxes get a display:none style on every request, postbacks included, so
            // they start hidden whenever the page renders.
            txtSearchHtml.Attributes.Add("style", "display:none;");

            if (!IsPostBack)
            {
                InitData();
            }
		}

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The id box is shown disabled, and btnUpdate_Click never reads it, so the saved
            // record keeps the id loaded from the query string.
            txtSysModelId.Text = sInfo.id.ToString();
            txtSysModelId.Enabled = false;
            txtName.Text = sInfo.name;
            txtDynArticlePath.Text = sInfo.dyn_article_path;
            rblDynArticleIseditHtml.SelectedValue = sInfo.article_isedithtml.ToString();
            rblEnable.SelectedValue = sInfo.enable.ToString();
            txtExtNavHtml.Text = sInfo.article_ext_nav;
            txtSearchHtml.Text = sInfo.article_search_html;
            
            txtSearchFields.Text = sInfo.article_search_fields;

            // 设置改变
            extNavFlag = sInfo.article_ext_nav != "";
            seaHtmlFlag = sInfo.article_search_html != "";

            // 返回
            if (hidReferrer.Value.Trim() == "")
            {
                Uri u = Request.UrlReferrer;
                if (u != null)
                {
                    hidReferrer.Value = u.ToString();
                }
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            sInfo.name = txtName.Text.Trim();
            // With no item selected, SelectedValue is empty and int.Parse throws FormatException
            // before Update runs.
            sInfo.enable = int.Parse(rblEnable.SelectedValue);
            // The single path box sets both article_path and dyn_article_path, so the two hold the
            // same value after every save.
            sInfo.article_path = sInfo.dyn_article_path = txtDynArticlePath.Text.Trim();
            sInfo.article_isedithtml = int.Parse(rblDynArticleIseditHtml.SelectedValue);
            sInfo.article_ext_nav = txtExtNavHtml.Text.Trim();
            sInfo.article_search_fields = txtSearchFields.Text.Trim();
            sInfo.article_search_html = txtSearchHtml.Text.Trim();

            // The update runs on a new SysModel instance, while the bllSysModel field is used only
            // for loading.
            SysModel bll = new SysModel();
            if (bll.Update(sInfo))
            {
                // 判断跳转
                string referrer = hidReferrer.Value.Trim();
                string Url_this = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;
                // When no other page referred here, control goes back to List.aspx with the base
                // query parameters, and the return skips the rest of the handler.
                if (referrer == "" || referrer == Url_this)
                {
                    Response.Redirect("List.aspx" + GetBaseParams("?"));
                    return;
                }
                else
                {
                    // IsGotoMessager chooses between showing the success message and redirecting
                    // to the referrer.
                    if (IsGotoMessager())
                    {
                        ShowMessager("模型修改成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(referrer);
                    }
                }
            }
            else
            {
                ShowMessager("模型修改失败！", Type_Message.Error);
            }
        }
	}
}
