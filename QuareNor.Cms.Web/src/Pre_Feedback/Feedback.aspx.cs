/*
 * Administers feedback messages, listing them a page at a time for the admin's site model.
 * Keyword, exact-match and locked filters come from the query string. One entry can be deleted
 * from a link, and ticked entries can be deleted or approved in bulk. The filters are read only on
 * the first request and are encoded into the pager links, so each page link carries them forward.
 * A single delete runs before the bind, so the list shown already lacks the removed entry. The
 * bulk handlers take ids from each repeater item's Label_id label and count only calls that report
 * success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.Cms.Model;


/// <summary>
/// 留言后台
/// </summary>
namespace QuareNor.Cms.Web.Admin.Pre_Feedback
{
    public class Admin : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater rptAdmin;
        protected ImageButton ImageButton_all_del;
        protected ImageButton ImageButton_all_unlock;
        protected Literal litPager;

        #region 实例化BLL





        Feedback bllFeedback = new Feedback();
        #endregion

        #region 接收参数
        public string keyword = "";
        public string isexact = "";
        public string islocked = "";
        int pageSize = 15;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            //管理员权限验证标记
            CheckPower();
            if (!IsPostBack)
            {
                keyword = Request.QueryString["keyword"] == null ? "" : Request.QueryString["keyword"].Trim();
                // Both flags default to "0"; later only the exact string "1" turns either one into
                // true, so "true" or "yes" count as false.
                isexact = Request.QueryString["isexact"] == null ? "0" : Request.QueryString["isexact"].Trim();
                islocked = Request.QueryString["islocked"] == null ? "0" : Request.QueryString["islocked"].Trim();

                string type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"];
                string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"];
                // The delete happens only when t is exactly "delete" and id is numeric; unlike the
                // other values, t and id are not trimmed.
                if (type == "delete" && Utils.IsNumeric(id))
                {
                    CheckReadOnly();
                    bllFeedback.Delete(int.Parse(id));
                }
                rptAdmin_bind(keyword);
            }
        }

        private void rptAdmin_bind(string keyword)
        {
            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int _page = int.Parse(page);
            bool _isexact = isexact == "1" ? true : false;
            bool _islocked = islocked == "1" ? true : false;
            string para;
            // The pager fills {0} with each page number; the three filters are URL-encoded so that
            // a keyword such as "a&b" stays one value.
            para = "keyword=" + HttpUtility.UrlEncode(keyword) + "&isexact=" + HttpUtility.UrlEncode(isexact) + "&islocked=" + HttpUtility.UrlEncode(islocked) + "&page={0}";
            int count = 0;
            //取得分页数
            DataTable dt = bllFeedback.GetList(adminer.sys_model_id, pageSize, _page - 1, keyword, _isexact, _islocked, out count);
            //初始化分页数值
            litPager.Text = QuareNor.Common.Pager.Pagination(count, pageSize, _page, para, "", true, true); ;
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }



        /// <summary>
        /// 删除选择
        /// </summary>
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int del_number = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Each row's id comes from the text of its Label_id label, not from a hidden
                // field.
                int id = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("Label_id")).Text);
                CheckBox ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (ID_list.Checked)
                {
                    // Only deletions that Delete reports as successful are counted, so if every
                    // call fails the error message shows even though boxes were ticked.
                    if (bllFeedback.Delete(id))
                    {
                        del_number += 1;
                    }
                }
            }
            if (del_number == 0)
            {
                ShowMessager("批量删除信息失败！", MessageType.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + del_number + "</b>条信息成功！", MessageType.Ok);
            }
        }


        /// <summary>
        /// 审核通过
        /// </summary>
        protected void ImageButton_all_unlock_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int update_number = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                int id = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("Label_id")).Text);
                CheckBox ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (ID_list.Checked)
                {
                    // Passing false to UpdateLocked clears the locked flag, which is what approval
                    // does here; the count again includes only updates that succeed.
                    if (bllFeedback.UpdateLocked(id, false))
                    {
                        update_number += 1;
                    }
                }
            }
            if (update_number == 0)
            {
                ShowMessager("批量审核信息失败！", MessageType.Error);
            }
            else
            {
                ShowMessager("批量审核<b>" + update_number + "</b>条信息成功！", MessageType.Ok);
            }
        }
    }
}
