/*
 * Lists administrator accounts in pages of 15, optionally filtered by a power value from the query
 * string, and deletes accounts either through a t=delete link or in bulk from checked repeater
 * rows. Page_Load reads power first, so the dropdown selection in BindData and the query in
 * rptAdmin_bind see the same filter. The single delete runs before binding, so the list shown
 * already reflects it. Every delete path calls CheckReadOnly before touching data.
 */
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    public partial class List : QuareNor.Cms.Page.AdminPager
    {
        Adminer bllAdminer = new Adminer();
        GroupAdmin bllGroupAdmin = new GroupAdmin();
        /// <summary>
        /// Current power filter taken from the query string; empty means no filter, and it is also
        /// carried into the pager links.
        /// </summary>
        string power = "";
        int pageSize = 15;//每页记录数

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            power = Request.QueryString["power"] == null ? "" : Request.QueryString["power"].Trim();
            if (!IsPostBack)
            {
                //对动作处理
                string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                string id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim();
                // A delete needs both t=delete and a numeric id; otherwise the request only lists,
                // so a malformed id is ignored rather than parsed.
                if (action == "delete" && QuareNor.Common.Utils.IsNumeric(id))
                {
                    CheckReadOnly();
                    bllAdminer.Delete(int.Parse(id));
                }
                BindData();
                rptAdmin_bind();
            }
        }
        //绑定分类
        private void BindData()
        {
            System.Data.DataTable dt = bllGroupAdmin.GetPowerList();
            ddlMenu.Items.Clear();
            // Index 0 is the all-categories entry with an empty value, which matches the default
            // empty power filter.
            ddlMenu.Items.Add(new System.Web.UI.WebControls.ListItem("所有分类", ""));
            // The counter starts at 1 to skip that first entry, so the third power row (i = 3)
            // lines up with ddlMenu index 3.
            int i = 1;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                string id = dr["power"].ToString();
                string name = dr["name"].ToString();
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(name, id);
                ddlMenu.Items.Add(item);
                if (power == id)
                {
                    ddlMenu.SelectedIndex = i;
                }
                i++;
            }
        }
        //绑定
        private void rptAdmin_bind()
        {
            string pageIndexStr = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            // Page defaults to 0 when absent; a non-numeric page value makes int.Parse throw.
            int pageIndex = int.Parse(pageIndexStr);
            int recordTotal = 0;
            System.Data.DataTable dt = bllAdminer.GetList(pageSize, pageIndex, power, "id", out recordTotal);
            //绑定记录总数和分页
            this.litPager.Text = QuareNor.Common.Pager.Pagination(recordTotal, pageSize, pageIndex, "?power=" + System.Web.HttpUtility.UrlEncode(power) + "&page={0}" + GetBaseParams("&"), "", true, true);
            this.rptAdmin.DataSource = dt;
            this.rptAdmin.DataBind();
        }

        protected void rptAdmin_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem
                || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item)
            {
                System.Web.UI.WebControls.Literal litPower = (System.Web.UI.WebControls.Literal)e.Item.FindControl("litPower"); //权限
                System.Data.DataRowView drv = (System.Data.DataRowView)e.Item.DataItem;
                string power = drv["power"].ToString();
                // Power "0" is shown as the super administrator label; any other value is turned
                // into a group name by GroupAdmin.GetName.
                if (power == "0")
                {

                    litPower.Text = "超级管理员";

                }
                else
                {
                    litPower.Text = GroupAdmin.GetName(power);
                }
            }
        }

        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int n = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                System.Web.UI.WebControls.HiddenField hid = (System.Web.UI.WebControls.HiddenField)rptAdmin.Items[i].FindControl("hidid");  //隐藏ID
                // The id is parsed for every row, checked or not, so each row's hidden field must
                // hold an integer or Convert.ToInt32 throws.
                int id = System.Convert.ToInt32(hid.Value.Trim());

                System.Web.UI.WebControls.CheckBox cb = (System.Web.UI.WebControls.CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (cb.Checked == true)
                {
                    bllAdminer.Delete(id);
                    n++;
                }
            }
            // n counts only checked rows, so submitting with nothing checked reports failure.
            if (n == 0)
            {
                ShowMessager("批量删除信息失败！", QuareNor.Cms.Custom.Type_Message.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + n.ToString() + "</b>条信息成功！", QuareNor.Cms.Custom.Type_Message.Ok);
            }
        }
    }
}
