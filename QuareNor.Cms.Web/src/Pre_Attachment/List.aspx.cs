/*
 * Lists attachments page by page, optionally limited to an exact title, and deletes them either
 * one at a time from a query-string request or in a batch from the checked rows. On first load the
 * delete runs before the list is bound, so a deleted attachment no longer appears.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;


namespace QuareNor.Cms.Web.Admin.Pre_Attachment
{
    public partial class List : AdminPager
    {
        #region 属性定义 ==========================================
        Attachment bllAttachment = new Attachment();
        /// <summary>
        /// Trimmed keyword from the query string, used both for the filter and for the pager links.
        /// </summary>
        public string keyword = "";
        #endregion

        #region 显示数量 ==========================================
        /// <summary>
        /// Rows per page, shared by the query and the pager.
        /// </summary>
        private int pageSize = 15;
        #endregion

        #region 页面加载 ==========================================
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            
            if (!(Page.IsPostBack))
            {
                // 从QueryString参数中获取关键字参数
                this.keyword = (Request.QueryString["keyword"] == null) ? "" : Request.QueryString["keyword"].Trim();

                #region 判断是否是删除操作
                // Missing parameters become "", so the delete below runs only for t=delete with a
                // numeric id.
                string op_type = (Request.QueryString["t"] == null) ? "" : Request.QueryString["t"];
                string op_info_id = (Request.QueryString["id"] == null) ? "" : Request.QueryString["id"];
                // 判断是删除操作，并且id是数字的时候执行
                if (op_type == "delete" && Utils.IsNumeric(op_info_id))
                {
                    // 删除id的信息
                    bllAttachment.Delete(int.Parse(op_info_id));
                }
                #endregion

                // 绑定数据时传入关键字
                this.rptAdmin_bind(this.keyword);
            }
        }
        #endregion

        #region 绑定附件 ==========================================
        private void rptAdmin_bind(string keyword)
        {
            //获取当前页数参数 
            string page = (Request.QueryString["page"] == null) ? "0" : Request.QueryString["page"].Trim();
            // An absent page gives 0; non-numeric text makes int.Parse throw.
            int pageIndex = int.Parse(page);
            // 设定当前页的超链接
            string targetUrl = "?keyword=" + keyword + "&page={0}" + GetBaseParams("&");
            // An empty keyword means no filter; otherwise the title must equal the keyword
            // exactly, with single quotes doubled to stay inside the SQL literal.
            string strWhere = (keyword == "")
                ? ""
                : " and title='" + keyword.Replace("'", "''") + "'";
            int totalcount = 0;
            DataTable dt = bllAttachment.GetList(pageSize, pageIndex, strWhere, "id", out totalcount);

            //分页
            litPager.Text = Pager.Pagination(totalcount, pageSize, pageIndex, targetUrl, "", true, true);

            // 绑定数据
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }
        #endregion

        #region 批量删除 ==========================================
        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();

            // 记录删除总数
            int strid_succeed = 0;
            // Reads each bound row's id from Label_id and deletes the rows whose ID_list checkbox
            // is checked, counting each success.
            for (int i = 0; i < this.rptAdmin.Items.Count; i++)
            {
                // 获取每行的编号
                int strid = System.Convert.ToInt32(((Label)this.rptAdmin.Items[i].FindControl("Label_id")).Text);
                // 获取复选框是否选中
                CheckBox Checkboxs = (CheckBox)this.rptAdmin.Items[i].FindControl("ID_list");
                // 如果复选框选中
                if (Checkboxs.Checked)
                {
                    // 删除成功时
                    if (bllAttachment.Delete(strid))
                    {
                        strid_succeed++;
                    }
                }
            }

            // Zero successes, including the case where nothing was checked, shows the failure
            // message.
            if (strid_succeed == 0)
            {
                // 批量删除信息失败！
                this.ShowMessager("批量删除信息失败！", Type_Message.Error);
            }
            else
            {
                this.ShowMessager("批量删除<b>" + strid_succeed + "</b>条信息成功！", Type_Message.Ok);
            }

        }
        #endregion
    }
}
