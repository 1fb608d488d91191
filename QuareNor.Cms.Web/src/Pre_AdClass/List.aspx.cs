/*
 * Admin page for ad classes: a dropdown lists the existing classes, a text box holds a name, and
 * three buttons add, rename or delete. Add builds a new record from the text box alone, while
 * update and delete act on the class selected in the dropdown. The dropdown is filled only on
 * first load, so changes made by a button do not show in it until the page is loaded again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_AdClass
{
    /// <summary>
    /// 广告类别管理
    /// </summary>
    public partial class List : AdminPager
    {
        private AdClass bllAdClass = new AdClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                BindData();
            }
        }

        //绑定分类列表
        private void BindData()
        {
            DataTable dt = bllAdClass.GetList();
            //绑定分类下拉列表
            ddlMenu.Items.Clear();
            // The placeholder has value "0", so update or delete with nothing chosen passes id 0
            // to the class layer.
            ddlMenu.Items.Add(new ListItem("请选择所属分类", "0"));
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem li = new ListItem(name, id);
                ddlMenu.Items.Add(li);
            }
        }

        //增加
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            AdClassInfo adClass = new AdClassInfo();
            adClass.name = txtClsname.Text;
            // The bool from Add selects the success or failure message.
            if (bllAdClass.Add(adClass))
            {
                ShowMessager("添加成功！", Custom.Type_Message.Ok);
            }
            else
            {
                ShowMessager("添加失败！", Custom.Type_Message.Error);
            }
        }

        //更新
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // The stored record is loaded first, so any field other than name keeps its saved
            // value when Update writes it back.
            AdClassInfo adClass = bllAdClass.GetAdClassInfo(int.Parse(ddlMenu.SelectedValue));
            adClass.name = txtClsname.Text;
            if (bllAdClass.Update(adClass))
            {
                ShowMessager("修改成功！", Custom.Type_Message.Ok);
            }
            else
            {
                ShowMessager("修改失败！", Custom.Type_Message.Error);
            }
        }

        //删除
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // The id comes from the dropdown, not from the text box.
            int id = int.Parse(ddlMenu.SelectedValue);
            if (bllAdClass.Delete(id))
            {
                ShowMessager("删除成功！", Custom.Type_Message.Ok);
            }
            else
            {
                ShowMessager("删除失败！", Custom.Type_Message.Error);
            }
        }
    }
}
