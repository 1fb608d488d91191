/*
 * Edits one group page record, chosen by the "code_no" query value. On first load, InitData fills
 * the name, path and group boxes from the stored record and keeps the referring URL in a hidden
 * field. The submit handler copies the trimmed boxes back onto the record, and can replace its
 * code with one posted in a hidden field. It then calls Update and, on success, either shows a
 * message or redirects to the saved referrer.
 */
using System;

using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;


namespace QuareNor.Cms.Web.Admin.Pre_GroupPages
{
    /// <summary>
    /// 编辑授权页
    /// </summary>
    public partial class Edit : AdminPager
    {
        private GroupPages bllGroupPages = new GroupPages();
        private string code_no = "";

        #region 页面加载===========================
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // The key is read on every request, postbacks included, so btnEdit_Click uses the same
            // key that InitData loaded; a missing key becomes an empty string.
            code_no = (Request.QueryString["code_no"] == null) ? "" : Request.QueryString["code_no"].Trim();

            if (!(IsPostBack))
            {
                this.txtAdminPath.Text = SiteConfig.AdminPath;

                this.InitData();
            }
        }
        #endregion

        // 初始化页面数据项
        private void InitData()
        {
            GroupPagesInfo model = bllGroupPages.GetGroupPagesInfo(this.code_no);
            // An unknown code leaves the three boxes empty instead of failing.
            if (model != null)
            {
                this.txtPageName.Text = model.page_name;
                this.txtPagePath.Text = model.page_path;
                this.txtGroupName.Text = model.group_name;
            }
            // The referrer is captured only once, and the hidden field carries it across
            // postbacks, when Request.UrlReferrer would point at this page itself.
            if (this.hidReferrer.Value.Trim() == "")
            {
                Uri urlReferrer = Request.UrlReferrer;
                if (urlReferrer != null)
                {
                    this.hidReferrer.Value = urlReferrer.ToString();
                }
            }
        }

        /// <summary>
        /// “提交”按钮 - 编辑
        /// </summary>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();

            // 判断页面是否传回成功标示
            string pageCode = this.hidPageCode.Value.Trim();
            // A posted code is used only when the marker wraps it at both ends, so
            // "$powercode$A01$powercode$" becomes "A01"; any other value becomes empty and the
            // query-string key is kept.
            if (pageCode.StartsWith("$powercode$") && pageCode.EndsWith("$powercode$"))
            {
                pageCode = pageCode.Replace("$powercode$", "");
            }
            else
            {
                pageCode = "";
            }


            #region 更新授权页表
            // When no record matches, a fresh model is filled instead, and a false result from
            // Update shows the error message.
            GroupPagesInfo model = bllGroupPages.GetGroupPagesInfo(code_no) ?? new GroupPagesInfo();
            model.code_no = pageCode == "" ? code_no : pageCode;  //授权代码
            model.page_name = this.txtPageName.Text.Trim();   //授权页名
            model.page_path = this.txtPagePath.Text.Trim();   // 授权页相对路径
            model.group_name = this.txtGroupName.Text.Trim(); // 授权组名
            if (bllGroupPages.Update(model))
            {
                // 返回到引用页面
                string referrer = this.hidReferrer.Value.Trim();         // 引用页
                string reqrawurl = (Request.Url != null) ? Request.Url.ToString() : Request.RawUrl; // 当前页
                // With no saved referrer, or one equal to this page, a message is shown instead of
                // redirecting.
                if (referrer == "" || referrer == reqrawurl)
                {
                    ShowMessager("修改授权页成功！", Type_Message.Ok);
                }
                else
                {
                    // IsGotoMessager decides between showing the message and redirecting back to
                    // the referrer.
                    if (this.IsGotoMessager())
                    {
                        this.ShowMessager("修改授权页成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(referrer);
                    }
                }
            }
            else
            {
                this.ShowMessager("修改授权页失败，授权代码不存在！", Type_Message.Error);
            }
            #endregion
        }
    }
}
