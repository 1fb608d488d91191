/*
 * Lists e-mail templates in a repeater and handles the delete action named by the query value "t",
 * with "id" giving the row to remove. A successful delete redirects back to List.aspx, and that
 * fresh request carries no delete action, so it binds the list.
 */
namespace QuareNor.Cms.Web.Admin.Pre_EmailTemplet
{
    public partial class List : QuareNor.Cms.Page.AdminPager
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            string id = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

            if (!IsPostBack)
            {
                switch (action)
                {
                    case "delete":
                        // An absent id falls back to "0". The delete branch never binds the
                        // repeater, so a failed delete shows only the error message.
                        Delete(int.Parse(id));  //删除
                        break;
                    default:
                        Repeater_admin_bind();
                        break;
                }
            }
        }
        //删除
        private void Delete(int id)
        {
            CheckReadOnly();
            QuareNor.Cms.BLL.EmailTemplet bll = new QuareNor.Cms.BLL.EmailTemplet();
            if (bll.Delete(id))
            {
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                ShowMessager("邮件模板删除失败！", QuareNor.Cms.Custom.Type_Message.Error);
            }

        }

        private void Repeater_admin_bind()
        {
            QuareNor.Cms.BLL.EmailTemplet bll = new QuareNor.Cms.BLL.EmailTemplet();
            System.Data.DataTable dt = bll.GetList();
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();

        }
    }
}
