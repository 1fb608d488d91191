/*
 * Admin page that creates a data label from the submitted form. It builds a DataLabelInfo from the
 * type, title, key, size and content fields, saves it, and on success returns to the label list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_DataLabel
{
    public class Add : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtKey;
        protected TextBox txtContent;
        protected DropDownList ddlType;
        protected TextBox txtWidth;
        protected TextBox txtHeight;
        protected TextBox txtTitle;
        protected Button btnUpdate;

        DataLabel bllDataLabel = new DataLabel();

        protected void Page_Load(object sender, EventArgs e)
        {
            // 权限检查
            CheckPower();
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // 权限设置：读写删除权限
            CheckReadOnly();

            DataLabelInfo label = new DataLabelInfo();
            label.type = int.Parse(this.ddlType.SelectedValue);
            label.title = this.txtTitle.Text.Trim();
            label.key = this.txtKey.Text.Trim();
            // Width and height are stored together as one string, so 300 and 200 become "300*200";
            // two empty boxes give "*".
            label.depth = this.txtWidth.Text.Trim() + "*" + this.txtHeight.Text.Trim();
            label.value = this.txtContent.Text.Trim();

            if (bllDataLabel.Add(label))
            {//添加成功
                // Type 3 labels open the list with show=sql; other types pass an empty show value.
                this.Response.Redirect("./List.aspx?show=" + (label.type == 3 ? "sql" : "") + GetBaseParams("&"));
            }
            else
            {//失败
                this.ShowMessager("添加失败！", Type_Message.Error);
            }
        }
    }
}
