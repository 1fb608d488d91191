/*
 * Lists data labels in a repeater and handles deletion through the query string. With t=delete,
 * the first GET deletes the label with the given id and redirects back to the list; any other t
 * binds all labels. GetTypeString turns a stored type code into display text.
 */
using System;
using System.Collections.Generic;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_DataLabel
{
    public class List : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Repeater_admin;

        QuareNor.Cms.BLL.DataLabel bllDataLabel = new QuareNor.Cms.BLL.DataLabel();
        private string type = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            // Read on every request but acted on only when the request is not a postback.
            type = GetRequest("t");
            if (!IsPostBack)
            {
                switch (type)
                {
                    // Delete redirects on success, so this branch binds no list.
                    case "delete": Delete(GetRequest("id")); break;
                    default: Repeater_admin_bind(); break;
                }
            }
        }
        /// <summary>
        /// 根据类型返回字符串
        /// </summary>
        protected string GetTypeString(string type)
        {
            switch (type)
            {
                // Codes are compared as strings, so text such as "00" or any unlisted code gets
                // the default text.
                case "0": return "<b style='color:#ff0000;'>SQL语句</b>";
                case "1": return "简单文本";
                case "2": return "富文本";
                case "3": return "高亮代码";
                default: return "未知类型";
            }
        }
        #region 刪除====================================================
        private void Delete(string sid)
        {
            CheckReadOnly();
            // IsNumeric is checked first so int.Parse only sees numeric text; a non-numeric id and
            // a failed delete both show the same message.
            if (QuareNor.Common.Utils.IsNumeric(sid) && bllDataLabel.Delete(int.Parse(sid)))
            {
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                ShowMessager("标签删除失败,该字段已经被删除！");
            }
        }
        #endregion
        #region 绑定====================================================
        private void Repeater_admin_bind()
        {
            // An empty filter string is passed, and the returned table's default view is bound.
            var dt = bllDataLabel.GetList("");
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
        #endregion
    }
}
