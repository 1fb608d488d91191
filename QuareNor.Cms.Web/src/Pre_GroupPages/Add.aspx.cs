/*
 * Registers a new authorised page. The code from a hidden field and the typed page name, path and
 * group name are stored as one group-pages record, unless that code already exists.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_GroupPages
{
    /// <summary>
    /// 添加授权页
    /// </summary>
    public partial class Add : AdminPager
    {
        private GroupPages bllGroupPages = new GroupPages();
        #region 页面加载===========================
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!(IsPostBack))
            {
                // The admin path box is filled from SiteConfig only on first load, so a value
                // edited by the user survives postback.
                this.txtAdminPath.Text = SiteConfig.AdminPath;
            }
        }
        #endregion

        #region 按钮事件 ====================================

        // “提交”按钮 - 添加
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();
            #region 判断授权代码为code_no的授权信息是否存在===========================

            string pageCode = this.hidPageCode.Value.Trim();
            // The code counts only when it is wrapped in $powercode$ at both ends; for example,
            // $powercode$abc$powercode$ becomes abc. Replace removes every occurrence of the
            // marker, not just the two at the ends.
            if (pageCode.StartsWith("$powercode$") && pageCode.EndsWith("$powercode$"))
            {
                pageCode = pageCode.Replace("$powercode$", "");
            }
            else
            {
                pageCode = "";
            }
            
            // A code without the markers, or with nothing between them, is empty here and gets the
            // plain failure message.
            if (pageCode != "")
            {
                #region 更新授权页表
                GroupPagesInfo model = new GroupPagesInfo();
                model.code_no = pageCode;
                model.page_name = this.txtPageName.Text.Trim();   //授权页名
                model.page_path = this.txtPagePath.Text.Trim();   // 授权页相对路径
                model.group_name = this.txtGroupName.Text.Trim(); // 授权组名
                // Exist keeps code_no unique, so a code already taken gets its own duplicate
                // message instead of being added.
                if (!(bllGroupPages.Exist(model.code_no)))
                {
                    if (bllGroupPages.Add(model))
                    {
                        this.ShowMessager("添加授权页成功！", Type_Message.Ok);
                    }
                    else
                    {
                        this.ShowMessager("添加授权页失败！", Type_Message.Error);
                    }
                }
                else
                {
                    this.ShowMessager("添加授权页失败，数据库中已有记录！", Type_Message.Error);
                }
                #endregion
            }
            else
            {
                this.ShowMessager("添加授权页失败！", Type_Message.Error);
            }
            #endregion
        }
        #endregion
    }
}
