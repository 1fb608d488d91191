/*
 * Lists the system models and acts on the query value "t". "delete" removes the model whose id is
 * given, and "bllrent" makes that model the default in the site settings. Both actions run before
 * the list is bound, and each redirects on success, so this request shows the list only when the
 * action fails or none is given.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;
using System.Data.OleDb;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_SysModel
{
    public partial class Admin : AdminPager
    {
        private SysModel bllSysModel = new SysModel();
        private string type = "";
        private string sid = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

                switch (type)
                {
                    case "delete":
                        {
                            DeleteModel();
                            break;
                        }
                    case "bllrent":
                        {
                            SetCurrentModel();
                            break;
                        }
                }
                rptAdmin_bind();
            }
        }

        private void DeleteModel()
        {
            CheckReadOnly();

            // Deletion is refused when WebConfig.IsAccess is set, and an error message is shown
            // instead.
            if (!WebConfig.IsAccess)
            {
                bllSysModel.Delete(int.Parse(sid));
                Response.Redirect("./Admin.aspx");
            }
            else
            {
                ShowMessager("模型删除失败，Access数据库无此项功能", MessageType.Error);
            }
        }

        private void SetCurrentModel()
        {
            CheckReadOnly();

            SysModelInfo sysModel = SysModel.GetSysModelInfoFromDictionary(int.Parse(sid));
            // The node path "/configs/defaultsysmodelid" receives the model id read back from the
            // model dictionary.
            NameValue nameValue = new NameValue("/configs/defaultsysmodelid", sysModel.id.ToString());
            // An empty string from WebSeting.Update counts as success; any other result shows the
            // error.
            if (WebSeting.Update(new NameValue[] { nameValue }) == "")
            {
                Response.Redirect("Admin.aspx");
            }
            else
            {
                ShowMessager("设置当前模型失败！", MessageType.Error);
            }
        }

        private void rptAdmin_bind()
        {
            DataTable dt = bllSysModel.GetList("");

            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }

        protected void rptAdmin_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal LitCurrent = (Literal)e.Item.FindControl("litCurrent");
                DataRowView row = (DataRowView)e.Item.DataItem;
                // Ids are compared as strings. The row whose id equals the current admin's
                // sys_model_id gets "√" and every other row gets "X".
                LitCurrent.Text = row["id"].ToString() == adminer.sys_model_id.ToString() ? "√" : "X";
            }
        }
    }
}
