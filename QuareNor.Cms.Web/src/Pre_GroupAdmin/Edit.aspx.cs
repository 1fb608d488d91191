/*
 * Edit page for one admin group, picked by the power query value. On the first GET, rptAdmin_bind
 * fills in the name and the read-only choice. It binds every group page to a repeater whose item
 * handler ticks the pages already granted, and fills checkbox lists of enabled modules and active
 * forms with the group's current picks. On postback, btnEdit_Click gathers the ticked pages,
 * modules and forms into comma-wrapped id lists and saves them to the same group record. Lists are
 * stored in the form ",3,7," so a membership test can search for ",id," without matching part of
 * another number.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Pack;
using FredCK.FCKeditorV2;

namespace QuareNor.Cms.Web.Admin.Pre_GroupAdmin
{
    /// <summary>
    /// 编辑后台管理组
    /// </summary>
	public partial class Edit : AdminPager
	{
        private QuareNor.Cms.BLL.GroupAdmin bllGroupAdmin = new QuareNor.Cms.BLL.GroupAdmin();
        private QuareNor.Cms.BLL.GroupPages bllGroupPages = new QuareNor.Cms.BLL.GroupPages();
        /// <summary>
        /// groupName holds the previous repeater item's group so a change of group can be detected.
        /// codeNoList holds the group's granted page codes while the repeater binds. power is the
        /// group key taken from the query string.
        /// </summary>
        private string groupName = "", codeNoList = "", power = "";
		
		protected void Page_Load(object sender, EventArgs e)
		{
            this.CheckPower();
            this.power = Request.QueryString["power"] == null ? "" : (Request.QueryString["power"].Trim());
			if(!IsPostBack)
			{
                rptAdmin_bind();
			}
		}

        #region 重复器动作=================================
        /// <summary>
        /// 绑定数据到重复器
        /// </summary>
        private void rptAdmin_bind()
        {
            GroupAdminInfo myInfo = bllGroupAdmin.GetGroupAdminInfo(this.power);
            this.txtName.Text = myInfo.name;
            // codeNoList must be set before rptAdmin.DataBind, because rptAdmin_ItemDataBound
            // reads it for each item as the repeater binds.
            this.codeNoList = myInfo.code_no_list;
            this.rblBasePower.SelectedValue = myInfo.page_readonly ? "1" : "0";

            //数据绑定
            DataTable mydt = bllGroupPages.GetList();
            this.rptAdmin.DataSource = mydt;
            this.rptAdmin.DataBind();

            #region 模块表单==================
            //绑定模块
            DataTable sdt = new SysModel().GetList(" and [enable]=1");
            foreach (DataRow sdr in sdt.Rows)
            {
                ListItem li = new ListItem(sdr["name"].ToString(), sdr["id"].ToString());
                // The stored list is wrapped in commas, so for ",17," the test for id 1 looks for
                // ",1," and fails, while id 17 matches.
                if (myInfo.sys_model_idlist.Contains("," + sdr["id"].ToString() + ","))
                {
                    li.Selected = true;
                }
                this.cbxSysModelIdList.Items.Add(li);
            }
            //绑定自选表单
            DataTable tdt = new DataForm().GetList(" and [state]=1");
            foreach (DataRow tdr in tdt.Rows)
            {
                ListItem li = new ListItem(tdr["title"].ToString(), tdr["id"].ToString());
                if (myInfo.form_idlist.Contains("," + tdr["id"].ToString() + ","))
                {
                    li.Selected = true;
                }
                this.cbxFormIdList.Items.Add(li);
            }
            #endregion=======================

            // The referrer is captured only while the hidden field is empty. The field survives
            // postbacks, so after the save it still holds the page the user came from, not this
            // page.
            if (this.hidReferrer.Value.Trim() == "")
            {
                System.Uri ur = Request.UrlReferrer;
                if (ur != null)
                {
                    this.hidReferrer.Value = ur.ToString();
                }
            }
        }
        /// <summary>
        /// 重复器项绑定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only normal and alternating
            // items are filled.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litTitle = (Literal)e.Item.FindControl("litTitle");
                CheckBox Code_list = (CheckBox)e.Item.FindControl("Code_list");
                HiddenField hidCodeno = (HiddenField)e.Item.FindControl("hidCodeno");

                DataRowView myDRV = (DataRowView)e.Item.DataItem;
                string gname = myDRV["group_name"].ToString();//当前组名
                // A heading is written only when group_name differs from the previous item's. For
                // rows in groups A, A, B this gives a heading before the first A and another
                // before B, so rows of one group must arrive next to each other to share one
                // heading.
                if (this.groupName != gname)
                {
                    litTitle.Text = "</ul><ul class='codelist'><li><b>" + gname + "</b></li></ul><ul class='codelist'>";
                }
                else
                {
                    litTitle.Text = "";
                }
                this.groupName = gname;
                Code_list.Text = myDRV["page_name"].ToString();
                string codeNo = myDRV["code_no"].ToString();
                if (this.codeNoList.Contains("," + codeNo + ","))
                {
                    Code_list.Checked = true;
                }
                // The code number is kept in a hidden field so that btnEdit_Click can read it back
                // from each repeater item on postback.
                hidCodeno.Value = codeNo;
            }
        }
        #endregion===========================================

        #region 按钮动作=========================
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            this.CheckReadOnly();
            int codeCounts = 0;

            #region 录入页面列表=================
            // The list starts with a comma, and each ticked code is appended followed by a comma.
            // Ticking codes 2 and 5 gives ",2,5,", and with nothing ticked the list stays ",".
            StringBuilder strPageCodes = new StringBuilder();
            strPageCodes.Append(",");
            for (int i = 0; i < this.rptAdmin.Items.Count; i++)
            {
                CheckBox Code_list = (CheckBox)this.rptAdmin.Items[i].FindControl("Code_list");
                HiddenField hidCodeno = (HiddenField)this.rptAdmin.Items[i].FindControl("hidCodeno");
                if (Code_list.Checked == true)
                {
                    strPageCodes.Append(hidCodeno.Value.Trim() + ",");
                    codeCounts++;
                }

            }
            #endregion============================

            if (strPageCodes.ToString() != "")
            {
                #region 模块表单列表==================
                //读取模块表单ID
                StringBuilder strSysModelIdList = new StringBuilder();
                int rblCounts = this.cbxSysModelIdList.Items.Count;
                // The module and form id lists use the same comma-wrapped form that rptAdmin_bind
                // searches when it preselects items.
                strSysModelIdList.Append(",");
                for (int r = 0; r < rblCounts; r++)
                {
                    if (this.cbxSysModelIdList.Items[r].Selected == true)
                    {
                        strSysModelIdList.Append(cbxSysModelIdList.Items[r].Value + ",");
                    }
                }
                //读取自选表单ID
                StringBuilder strFormIdList = new StringBuilder();
                rblCounts = this.cbxFormIdList.Items.Count;
                strFormIdList.Append(",");
                for (int r = 0; r < rblCounts; r++)
                {
                    if (this.cbxFormIdList.Items[r].Selected == true)
                    {
                        strFormIdList.Append(this.cbxFormIdList.Items[r].Value + ",");
                    }
                }
                #endregion======================

                // The record is reloaded and only the fields below are overwritten, so every other
                // field reaches Update exactly as it was loaded.
                GroupAdminInfo myInfo = bllGroupAdmin.GetGroupAdminInfo(this.power);
                myInfo.power = this.power;
                myInfo.name = this.txtName.Text.Trim();
                myInfo.page_readonly = this.rblBasePower.SelectedValue == "1";
                myInfo.code_no_list = strPageCodes.ToString();
                myInfo.sys_model_idlist = strSysModelIdList.ToString();
                myInfo.form_idlist = strFormIdList.ToString();
                if (bllGroupAdmin.Update(myInfo))
                {
                    string _url = hidReferrer.Value.Trim();
                    string _url1 = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;
                    // Without a usable referrer, the page returns to the group list and carries
                    // the base query parameters from GetBaseParams.
                    if (_url == "" || _url == _url1)
                    {
                        Response.Redirect("./List.aspx" + base.GetBaseParams("?"));
                    }
                    else
                    {
                        if (base.IsGotoMessager() == true)
                        {
                            base.ShowMessager("修改成功！", Type_Message.Ok);
                        }
                        else
                        {
                            Response.Redirect(_url);
                        }
                    }
                }
                else
                {
                    base.ShowMessager("修改失败！", Type_Message.Error);
                }
            }
            else
            {
                base.ShowMessager("修改失败！", Type_Message.Error);
            }
        }
        #endregion==================

	}
}
