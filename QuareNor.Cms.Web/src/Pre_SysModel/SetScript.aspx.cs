/*
 * Admin page for viewing and replacing the head script text stored for one system model. Page_Load
 * checks permission and reads the model id, then fills the text box only on the first request; the
 * update handler saves the trimmed text and returns to the list.
 */
using System;

using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_SysModel
{
    /// <summary>
    /// 设置脚本
    /// </summary>
    public partial class SetScript : AdminPager
    {
        int infoId = 0;
        private SysModel bllSysModel = new SysModel();

        #region 页面加载===========================
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // A missing or non-numeric id leaves infoId at 0.
            int.TryParse(Request.QueryString["id"], out infoId);
            // Loading only when not a postback keeps the user's edits from being overwritten
            // before the click handler reads them.
            if (!(IsPostBack))
            {
                this.InitData();
            }
        }
        #endregion

        // 初始化页面数据项
        private void InitData()
        {
            string script = bllSysModel.GetArticleHeadcode(infoId);
            // An empty stored script shows a hint comment instead.
            if (script == "")
                this.txtArticleHeadcode.Text = "<!-- js脚本中“quarenor_pagetype”分别为“add,edit,list”表示不同类型页面 //-->";
            else
                this.txtArticleHeadcode.Text = script;
        }

        /// <summary>
        /// 系统操作内容脚本 - 更新
        /// </summary>
        protected void btnUpdateScript_Click(object sender, EventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();
            if (bllSysModel.UpdateArticleHeadcode(infoId, this.txtArticleHeadcode.Text.Trim()))
            {
                // The redirect happens only when the update reports success.
                Response.Redirect("List.aspx");
            }
            else
            {
                // 修改操作内容脚本失败！
                this.ShowMessager("修改操作内容脚本失败！", Type_Message.Error);
            }
        }
    }
}
