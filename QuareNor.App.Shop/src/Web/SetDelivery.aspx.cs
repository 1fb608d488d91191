/*
 * Admin form for adding, editing and deleting delivery methods. The t query value selects the
 * action and id selects the record. On a first request the action sets the button text or deletes
 * at once; BindData then fills the form from the record or proposes the next id, and the action is
 * kept in hidAction. On postback, btnUpdate_Click reads the form and calls Delivery.Add or
 * Delivery.Update according to that stored action.
 */
using System;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Page;
using QuareNor.App.Shop.BLL;
using QuareNor.App.Shop.Model;

namespace QuareNor.App.Shop.Web
{
    /// <summary>
    /// 编辑配送方式配置
    /// </summary>
    public partial class SetDelivery : AdminPager
    {
        /// <summary>
        /// Set from the query string on every request, postbacks included, and "0" when absent;
        /// BindData, Delete and btnUpdate_Click all read it.
        /// </summary>
        private string infoId = "";//本次操作参数ID

        /// <summary>
        /// 页面载入
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 检查（系统/用户）权限
            CheckPower();

            //获得参数
            string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            infoId = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

            if (!IsPostBack)
            {
                //检查商品系统安装
                if (ShopConfig.assSetuped)
                {
                    //绑定操作
                    switch (action)
                    {
                        case "add":
                            btnUpdate.Text = " 添加 ";
                            break;
                        case "edit":
                            btnUpdate.Text = " 修改 ";
                            // The key cannot be edited once the record exists.
                            txtKey.ReadOnly = true;
                            break;
                        case "delete":
                            // On success Delete redirects, and Response.Redirect ends the
                            // response, so BindData below is not reached; on failure the page goes
                            // on to bind.
                            Delete();
                            break;
                        default:
                            ShowMessager("字段绑定失败，请从正确路径入口！", Type_Message.Error);
                            break;
                    }
                    //绑定数据
                    BindData();
                    // Saved so that btnUpdate_Click, which runs on a postback, knows whether to
                    // add or update.
                    hidAction.Value = action;
                }
                else
                {
                    ShowMessager("您未安装商城系统，请先安装后再使用！", Type_Message.Error);
                }
            }
        }

        #region 绑定数据==========================
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // An empty or "0" id means a new record.
            if (infoId != "" && infoId != "0")
            {
                Delivery bll = new Delivery();
                DeliveryInfo model = bll.GetDeliveryInfo(int.Parse(infoId));
                if (model != null)
                {
                    txtId.Text = model.id.ToString();
                    // The id box is locked for an existing record.
                    txtId.Enabled = false;
                    txtKey.Text = model.key;
                    txtName.Text = model.name;
                    txtFare.Text = model.fare.ToString();
                    rblEnable.SelectedValue = model.enable ? "1" : "0";
                    txtDescription.Text = model.description;
                    txtArrStr.Text = model.arr_str;
                }
            }
            else
            {
                // A new record is offered the largest stored id plus one; with ids up to 4, for
                // example, the box shows 5.
                txtId.Text = (Delivery.GetMaxId() + 1).ToString();
            }
        }
        #endregion

        #region 数据操作方法==========================
        /// <summary>
        /// 删除
        /// </summary>
        private void Delete()
        {
            //检查（系统/用户）写权限
            CheckReadOnly();

            Delivery dal = new Delivery();
            if (dal.Delete(Int32.Parse(infoId)))
            {
                Response.Redirect("./Manage.aspx");
            }
            else
            {
                ShowMessager("配送删除失败！", Type_Message.Error);
            }
        }
        #endregion


        #region button事件============================
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            //检查（系统/用户）写权限
            CheckReadOnly();

            // A message is shown here and the save below is skipped.
            if (txtId.Text.Trim() == "0")
            {
                ShowMessager("支付ID不能为0！", Type_Message.Error);
                return;
            }

            DeliveryInfo model = new DeliveryInfo();
            model.id = int.Parse(txtId.Text.Trim());
            model.key = txtKey.Text.Trim();
            model.name = txtName.Text.Trim();
            model.fare = double.Parse(txtFare.Text.Trim());
            model.enable = rblEnable.SelectedValue == "1";
            model.description = txtDescription.Text.Trim();
            model.arr_str = txtArrStr.Text.Trim();

            // The branch follows the action stored in hidAction on the first request.
            if (hidAction.Value == "add")
            {
                //新增
                if (new Delivery().Add(model))
                {
                    // An added record returns to Delivery.aspx, while edit and delete return to
                    // Manage.aspx.
                    Response.Redirect("./Delivery.aspx");
                }
                else
                {
                    ShowMessager("添加配送失败！", Type_Message.Error);
                }
            }
            else if (hidAction.Value == "edit")
            {
                //更新
                model.id = int.Parse(infoId);
                if (new Delivery().Update(model))
                {
                    Response.Redirect("./Manage.aspx");
                }
                else
                {
                    ShowMessager("修改配送失败！", Type_Message.Error);
                }
            }
            else
            {
                ShowMessager("修改配送失败，未知操作！", Type_Message.Error);
            }
        }
        #endregion
    }
}
