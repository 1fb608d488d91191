/*
 * Admin list of the custom fields for one model, chosen by the gid query value. The same URL with
 * t=delete and an id deletes one field. When the site isn't on Access, the field's database column
 * is dropped first, then the field record is removed, and the browser is sent back to the list for
 * that field's model. Each repeater row turns the stored html_type and column_type codes into
 * display labels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Custom;


namespace QuareNor.Cms.Web.Admin.Pre_Field
{
    /// <summary>
    /// 管理
    /// </summary>
    public partial class List : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// bllField reads and deletes field records for both the delete path and the list binding.
        /// </summary>
        private BLL.Field bllField = new BLL.Field();
        /// <summary>
        /// infoId holds the field id to delete and sysModelId the model whose fields are listed.
        /// Both stay 0 when the query value is missing or not a number.
        /// </summary>
        private int infoId = 0;
        private int sysModelId = 0;


        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();


            int.TryParse(Request.QueryString["id"], out infoId);
            int.TryParse(Request.QueryString["gid"], out sysModelId);
            string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();

            if (!IsPostBack)
            {
                // Handled only on the first request. A delete request ends in a redirect or a
                // message and never binds the list.
                switch (action)
                {
                    case "delete":
                        Delete(infoId);
                        break;
                    default:
                        this.Repeater_admin_bind();
                        break;
                }
            }
        }

        #region 删除
        /// <summary>
        /// 删除字段
        /// </summary>
        /// <param name="id"></param>
        private void Delete(int id)
        {
            CheckReadOnly();

            FieldInfo fModel = bllField.GetFieldInfo(id);
            // A field that no longer exists is reported, and nothing else runs.
            if (fModel == null)
            {
                ShowMessager("字段删除失败,该字段已经被删除！", Type_Message.Error);
                return;
            }
            // For databases other than Access, the physical column is changed through TableHelper
            // before the record is removed. If that fails, the record is kept and the message
            // names the column to remove by hand. On Access this step is skipped.
            if (!SiteConfig.IsAccess)
            {
                if (!TableHelper.SqlClient_ModifyTable(Type_FieldAction.delete, fModel))
                {
                    ShowMessager("删除字段失败，请手动删除[" + fModel.column + "]字段！", Type_Message.Error);
                    return;
                }
            }
            if (bllField.Delete(fModel.id))
            {
                // The redirect URL carries no t=delete, so refreshing the list can't repeat the
                // deletion. The gid is taken from the deleted field, so the same model's list is
                // shown.
                Response.Redirect("./List.aspx?gid=" + fModel.sys_model_id + GetBaseParams("&"));
            }
            else
            {
                ShowMessager("字段删除失败！", Type_Message.Error);
            }
        }
        #endregion


        #region Repeater_admin_bind()
        /// <summary>
        /// 绑定列表数据
        /// </summary>
        private void Repeater_admin_bind()
        {

            // When gid is absent, 0 is passed through as is.
            DataTable dt = bllField.GetBindList(sysModelId);
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
        #endregion



        /// <summary>
        /// Runs for each bound item. It reads the row's html_type and column_type and writes their
        /// labels into the row's two Literals.
        /// </summary>
        protected void Repeater_admin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            Literal htmltype = (Literal)e.Item.FindControl("litHtmltype");
            Literal coltype = (Literal)e.Item.FindControl("litColtype");

            DataRowView rv = (DataRowView)e.Item.DataItem;

            string strHtmltype = rv["html_type"].ToString();
            // Twelve html_type codes have labels. Any other value, including an empty one, shows
            // the unknown-type label.
            switch (strHtmltype)
            {
                case "text":
                    htmltype.Text = "文本框";
                    break;
                case "textarea":
                    htmltype.Text = "多行文本";
                    break;
                case "dropdownlist":
                    htmltype.Text = "下拉列表";
                    break;
                case "datetime":
                    htmltype.Text = "日期时间";
                    break;
                case "editer":
                    htmltype.Text = "编辑器";
                    break;
                case "file":
                    htmltype.Text = "附件";
                    break;
                case "image":
                    htmltype.Text = "图片";
                    break;
                case "piclist":
                    htmltype.Text = "相册集";
                    break;
                case "radio":
                    htmltype.Text = "单选框";
                    break;
                case "checkbox":
                    htmltype.Text = "复选框";
                    break;
                case "hidden":
                    htmltype.Text = "隐藏域";
                    break;
                case "map":
                    htmltype.Text = "地图";
                    break;
                default:
                    htmltype.Text = "未知类型";
                    break;

            }

            string strColtype = rv["column_type"].ToString();
            // Only string, integer and datetime are recognised; any other value gets the
            // unknown-type label.
            switch (strColtype)
            {
                case "string":
                    coltype.Text = "字符串";
                    break;
                case "integer":
                    coltype.Text = "整数";
                    break;
                case "datetime":
                    coltype.Text = "日期";
                    break;
                default:
                    coltype.Text = "未知类型";
                    break;
            }
        }

    }
}
