/*
 * Lists administrators with paging, optionally filtered by the power query value. It offers
 * deletion either one at a time through a t=delete link or in bulk through row checkboxes. On the
 * first load, any single delete runs before the group drop-down and the repeater are bound, so the
 * list already reflects it. Each repeater row shows the power as a group name, with "0" shown as
 * super administrator.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Web.Admin;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    public partial class Admin : AdminPager
    {
        Adminer bllAdminer = new Adminer();
        GroupAdmin bllGroupAdmin = new GroupAdmin();

      
        /// <summary>
        /// Filter taken from the query string. An empty value means all groups, which matches the
        /// first drop-down item.
        /// </summary>
        private string power = "";
        
        int pageSize = 15;

        #region 页面运行
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            power = (Request.QueryString["power"] == null) ? "" : Request.QueryString["power"].Trim();
            if (!IsPostBack)
            {
                string action = (Request.QueryString["t"] == null) ? "" : Request.QueryString["t"].Trim();
                string id = (Request.QueryString["id"] == null) ? "" : Request.QueryString["id"].Trim();
                // Only a numeric id triggers a delete.
                if (action == "delete" && Utils.IsNumeric(id))
                {
                    bllAdminer.Delete(Int32.Parse(id));//删除
                }
                BindData();
                rptAdmin_bind();
            }
        }

        void BindData()
        {
            DataTable rList = bllGroupAdmin.GetPowerList();
            ddlMenu.Items.Clear();
            ddlMenu.Items.Add(new ListItem("所有分类", ""));
            // Starts at 1 because index 0 is the "all" item added above.
            int i = 1;
            foreach (DataRow dr in rList.Rows)
            {
                // This local hides the field, hence this.power in the comparison below.
                string power = dr["power"].ToString();//用户权限
                string name = dr["name"].ToString();//分类名称
                ListItem item = new ListItem(name, power);
                ddlMenu.Items.Add(item);
                if (this.power == power)
                {
                    ddlMenu.SelectedIndex = i;
                }
                i++;
            }
        }
      
        void rptAdmin_bind()
        {
            string page = (Request.QueryString["page"] == null) ? "0" : Request.QueryString["page"].Trim();
            // The URL page is 1-based and GetList takes a 0-based index, so page=3 asks for index
            // 2.
            int intPage = Int32.Parse(page);

            int totalrecord = 0;
            DataTable rList = bllAdminer.GetList(pageSize, intPage - 1, power, "id", out totalrecord);
            // {0} in the pattern is filled with each page number. The filter is URL-encoded so
            // group values survive the link, and the pager links keep the current filter.
            litPager.Text = Pager.Pagination(totalrecord, pageSize, intPage, "?power=" + HttpUtility.UrlEncode(this.power) + "&page={0}", "", true, true);
            rptAdmin.DataSource = rList;
            rptAdmin.DataBind();
        }
        #endregion

        #region 读取数据
        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data rows carry a DataItem. Header, footer and separator rows are skipped.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litPower = (Literal)e.Item.FindControl("litPower");
                DataRowView rowv = (DataRowView)e.Item.DataItem;
                string power = rowv["power"].ToString();
                // Power "0" is reserved for the super administrator. Every other value is looked
                // up as a group name.
                if (power == "0")
                {
                    //超级管理员
                    litPower.Text = "超级管理员";
                }
                else
                {
                    litPower.Text = GroupAdmin.GetName(power);
                }                
            }
        }
        #endregion
        
        #region 批量删除
        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int del_count = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Every row's hidden id is parsed, checked or not, so each row must render a
                // numeric hidden id.
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox del_ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (del_ID_list.Checked)
                {
                    //删除操作
                    bllAdminer.Delete(id);
                    // Counts checked rows. The result of Delete is not read.
                    del_count++;
                }
            }
            // No checked rows gives the error message. Otherwise the message reports how many rows
            // were checked and sent for deletion.
            if (del_count == 0)
            {
                //批量删除信息失败！
                ShowMessager("批量删除信息失败！", QuareNor.Cms.Custom.MessageType.Error);
                
            }
            else
            {
                //批量删除信息成功
                ShowMessager("批量删除<b>" + del_count + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }  
        }
        #endregion
}
}
