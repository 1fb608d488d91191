/*
 * Manages ad classes on one page. The drop-down lists the existing classes with a placeholder
 * first, and the add, update and delete buttons each call the ad-class BLL and report the outcome
 * through ShowMessager. The list is bound only on the first load, so it does not reflect a change
 * until the page loads again without a postback.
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
using System.Data.SqlClient;
using QuareNor.Common;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_AdClass
{
    public partial class Admin : AdminPager
    {
        AdClass bllAdClass = new AdClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                BindData();
            }
        }

        void BindData()
        {
            DataTable rList = bllAdClass.GetList();
            ddlMenu.Items.Clear();
            // The placeholder's value is "0", so updating or deleting with it still selected sends
            // id 0 to the BLL.
            ddlMenu.Items.Add(new ListItem("请选择所属分类", "0"));
            foreach (DataRow dr in rList.Rows)
            {
                // Despite its name, this variable holds the class id, which becomes the item
                // value.
                string power = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem item = new ListItem(name, power);
                ddlMenu.Items.Add(item);
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Each handler calls CheckReadOnly before any change, as do update and delete.
            CheckReadOnly();
            AdClassInfo model = new AdClassInfo();
            // The name is taken untrimmed, unlike most other admin forms.
            model.name = txtClsname.Text;
            if (bllAdClass.Add(model))
            {
                //添加成功！
                ShowMessager("添加成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
            else
            {
                ShowMessager("添加失败！", QuareNor.Cms.Custom.MessageType.Error);          
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // Only id and name are set on a fresh model.
            AdClassInfo model = new AdClassInfo();
            model.id = int.Parse(ddlMenu.SelectedValue);
            model.name = txtClsname.Text;
            if (bllAdClass.Update(model))
            {
                ShowMessager("修改成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
            else
            {
                ShowMessager("修改失败！", QuareNor.Cms.Custom.MessageType.Error);   
            } 
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            int id = int.Parse(ddlMenu.SelectedValue);
            if (bllAdClass.Delete(id))
            {
                ShowMessager("删除成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
            else
            {
                ShowMessager("删除失败！", QuareNor.Cms.Custom.MessageType.Error);
            }    
        }
}
}
