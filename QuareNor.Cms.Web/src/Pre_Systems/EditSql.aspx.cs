/*
 * Adds, edits or deletes a named SQL entry in the site settings, chosen by the t query value.
 * Page_Load sets up the form for add or edit, or deletes at once for delete. It stores the action
 * in hidAction so the postback handler knows whether to add or update. The WebSeting calls return
 * an empty string on success and a message otherwise. Success redirects to SqlList.aspx, and
 * failure shows a message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class EditSqls : AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();//判断权限
            if (!IsPostBack)
            {
                string action = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                string name = Request.QueryString["name"] == null ? "" : Request.QueryString["name"].Trim();
                // The value is read for every action, but only the edit branch uses it.
                string value = WebConfig.GetSqlValue(name);

                switch (action)
                {
                    case "add":
                        this.btnUpdate.Text = "添加设置";
                        break;
                    case "edit":
                        this.btnUpdate.Text = "更新设置";
                        // The key is locked in edit mode so the update targets the entry that was
                        // loaded.
                        this.txtSqlKey.ReadOnly = true;
                        this.txtSqlKey.BackColor = System.Drawing.Color.Gray;
                        this.txtSqlKey.Text = name;
                        this.txtSqlValue.Text = value;
                        break;
                    case "delete":
                        Delete(name);
                        break;
                    default:
                        // Any other or missing t value only shows a failure message. hidAction
                        // still receives that value, so a later submit falls into the update
                        // branch.
                        this.ShowMessager("<b>[SQL绑定]</b>--失败！", QuareNor.Cms.Custom.MessageType.Error);
                        break;
                }
                this.hidAction.Value = action;
            }
        }

        /// <summary>
        /// 删除绑定的SQL
        /// </summary>
        private void Delete(string name)
        {
            base.CheckReadOnly();

            // An empty return means the delete succeeded.
            if (WebSeting.DeleteSqlKeyValues(new string[] { name }) == "")
            {
                this.Response.Redirect("./SqlList.aspx");
            }
            else
            {
                this.ShowMessager("<b>[SQL删除]</b>--失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            base.CheckReadOnly();

            string _key = this.txtSqlKey.Text.Trim();
            string _value = this.txtSqlValue.Text.Trim();

            NameValue nv = new NameValue(_key, _value);
            // The template has two placeholders: the operation and the outcome. It is formatted
            // only on failure; on success the redirect means it is never shown.
            string _msg = "<b>[{0}SQL]</b>--{1}！";
            MessageType _msgType = MessageType.Ok;

            if (_key != "" && _value != "")
            {
                // Only "add" adds. Every other hidAction value, "edit" included, updates.
                if (hidAction.Value == "add")
                {
                    if (WebSeting.AddSqlKeyValues(new NameValue[] { nv }) != "")
                    {
                        _msg = string.Format(_msg, "添加", "失败！");
                        _msgType = MessageType.Error;
                    }
                }
                else
                {
                    if (WebSeting.UpdateSqlKeyValues(new NameValue[] { nv }) != "")
                    {
                        _msg = string.Format(_msg, "修改", "失败！");
                        _msgType = MessageType.Error;
                    }
                }
            }
            else
            {
                // Both the key and the value must be non-empty.
                _msg = string.Format(_msg, "修改", "失败，SQL文件为空或SQL路径为空！");
                _msgType = MessageType.Error;
            }

            if (_msgType == MessageType.Ok)
            {
                Response.Redirect("SqlList.aspx");
            }
            else
            {
                this.ShowMessager(_msg, _msgType);
            }
        }
    }
}
