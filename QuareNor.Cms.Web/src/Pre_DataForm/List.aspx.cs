/*
 * Admin page that lists the custom data forms in a repeater and deletes one when called with
 * t=delete and an id. The delete branch does not bind the list; on success it redirects back to
 * the list page, and otherwise it shows an error message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
	public class List : AdminPager
	{
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater_admin;

        DataForm bllDataForm = new DataForm();
        string type = "";

		protected void Page_Load(object sender, EventArgs e)
		{
            CheckPower();
            // type is read on postbacks too, but it is only acted on for a first request.
            type = GetRequest("t");
            if (!IsPostBack)
            {
                switch (type)
                {
                    case "delete":
                        Delete(GetRequest("id"));
                        break;
                    default:
                        Repeater_admin_bind();
                        break;
                }
            }
		}

        /// <summary>
        /// 删除自定义数据
        /// </summary>
        private void Delete(string sid)
        {
            CheckReadOnly();
            // Because of the &&, the business-layer Delete is reached only when sid passes the
            // numeric check. A non-numeric id and a failed delete both end in the same error
            // message.
            if (Utils.IsNumeric(sid) && bllDataForm.Delete(int.Parse(sid)))
            {
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                ShowMessager("标签删除失败,该字段已经被删除！", Type_Message.Error);
            }
        }

        /// <summary>
        /// 绑定资料到repeater
        /// </summary>
        private void Repeater_admin_bind()
        {
            DataTable dt = bllDataForm.GetList("");
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
	}
}
