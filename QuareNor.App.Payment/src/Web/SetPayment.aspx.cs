/*
 * Admin page that adds, edits or deletes a payonline record, chosen by the query parameters "t"
 * and "id". On first load it sets the button text, deletes right away for "delete", and then fills
 * the form from the record or proposes a new id. The action is kept in hidAction, so on postback
 * btnUpdate_Click inserts or updates according to that stored value rather than the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Custom;
using QuareNor.App.Payment.Model;
using QuareNor.App.Payment.BLL;
using QuareNor.Cms.Page;

/// <summary>
/// 添加/编辑支付方式
/// </summary>
namespace QuareNor.App.Payment.Web
{
    public partial class SetPayment : AdminPager
    {
        /// <summary>
        /// Defaults to "0" when "id" is missing, and BindData treats both "" and "0" as a new
        /// record.
        /// </summary>
        string sid = "";//编号
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            // This is set again on every request, including postbacks, so editing always uses the
            // id from the query string.
            sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim(); // 编号
            if (!IsPostBack)
            {
                switch (action)
                {
                    case "add":
                        btnUpdate.Text = " 添加 ";
                        break;
                    case "edit":
                        btnUpdate.Text = " 修改 ";
                        txtKey.ReadOnly = true;//禁止修改标识
                        break;
                    case "delete":
                        // When the delete succeeds, Response.Redirect ends the request. When it
                        // fails, the code goes on to bind the form as usual.
                        Delete();
                        break;
                    default:
                        ShowMessager("字段绑定失败，请从正确路径入口！");
                        break;
                }

                if (PayConfig.assSetuped)
                {
                    BindData();
                    // Postbacks read this hidden value to decide between insert and update.
                    hidAction.Value = action;
                }
                else
                {
                    ShowMessager("您未安装支付插件，请先安装后再使用！");
                }
            }
        }

        #region BindData
        private void BindData()
        {
            if (sid != "" && sid != "0")
            {
                // int.Parse throws if "id" is not a number.
                PayonlineInfo model = new Payonline().GetPayonlineInfo(int.Parse(sid));
                if (model != null)
                {
                    txtId.Text = model.id.ToString();
                    // The id cannot be changed while editing, and btnUpdate_Click takes the edit
                    // id from sid in any case.
                    txtId.Enabled = false;
                    txtKey.Text = model.key;
                    txtName.Text = model.name;
                    txtAccount.Text = model.account;
                    txtPassword.Text = model.password;
                    txtFare.Text = model.fare.ToString();
                    rblType.SelectedValue = model.type.ToString();
                    rblEnable.SelectedValue = model.enable ? "1" : "0";
                    txtDescription.Text = model.description;
                    txtArrStr.Text = model.arr_str;
                }
            }
            else
            {
                // A new record is offered the highest id plus one, so a maximum of 7 gives 8. The
                // field stays editable, so the click handler checks for duplicates.
                txtId.Text = (Payonline.GetMaxId() + 1).ToString();
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除
        /// </summary>
        void Delete()
        {
            CheckReadOnly();//检测是否开启只读模式
            Payonline bll = new Payonline();
            
            if (bll.Delete(int.Parse(sid)))
            {
                Response.Redirect("./Manage.aspx");
            }
            else
            {
                ShowMessager("支付删除失败！");
            }
        }
        #endregion

        #region 更新
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();//检测是否开启只读模式

            PayonlineInfo model = new PayonlineInfo();

            // int.Parse and double.Parse throw on empty or malformed input in the id or fare
            // fields.
            model.id = int.Parse(txtId.Text.Trim());
            model.key = txtKey.Text.Trim();
            model.name = txtName.Text.Trim();
            model.account = txtAccount.Text.Trim();
            model.password = txtPassword.Text.Trim();
            model.fare = double.Parse(txtFare.Text.Trim());
            model.type = int.Parse(rblType.SelectedValue.Trim());
            model.enable = (rblEnable.SelectedValue == "1");
            model.description = txtDescription.Text.Trim();
            model.arr_str = txtArrStr.Text.Trim();

            Payonline bll = new Payonline();

            #region 插入
            if (hidAction.Value == "add")
            {
                // An insert goes ahead only when no record already uses this id.
                if (bll.GetPayonlineInfo(model.id) == null)
                {
                    if (bll.Add(model))
                    {
                        Response.Redirect("./Manage.aspx");
                    }
                    else
                    {
                        ShowMessager("添加支付失败！");
                    }
                }
                else
                {
                    ShowMessager("添加支付失败，该编号的记录已存在！");
                }
            }
            #endregion
            #region 更新
            else if (hidAction.Value == "edit")
            {
                    // The update uses the query-string id rather than the disabled id field.
                    model.id = int.Parse(sid);
                    if (bll.Update(model))
                    {
                        Response.Redirect("./Manage.aspx");
                    }
                    else
                    {
                        ShowMessager("修改支付失败！");
                    }
            }
            #endregion
            else
            {
                // This is reached when hidAction holds neither "add" nor "edit", for example after
                // a "delete" that failed.
                ShowMessager("修改支付失败，未知操作！");
            }
        }
        #endregion
    }
}
