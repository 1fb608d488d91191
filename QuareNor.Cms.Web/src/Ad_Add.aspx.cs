/*
 * Admin page that creates one ad record. On the first load it fills the category drop-down from
 * the ad class list, and on submit it copies the form into an AdInfo and passes it to the Ad
 * business object. CheckPower runs on every request, and CheckReadOnly runs before anything is
 * saved.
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
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin
{
    public partial class Ad_Add : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// Business objects created with each page instance: bllAd saves the ad and can build its
        /// code, and bllAdClass supplies the categories for the drop-down.
        /// </summary>
        private Ad bllAd = new Ad();
        private AdClass bllAdClass = new AdClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                // Bound only on the first request; on a postback the drop-down keeps its items and
                // selection from view state.
                BindData();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            DataTable dt = bllAdClass.GetList();
            ddlMenu.Items.Clear();
            // The placeholder's value is "0", so saving with it still selected parses cleanly and
            // stores class_id 0.
            ddlMenu.Items.Add(new ListItem("请选择所属分类", "0"));
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();

                ListItem item = new ListItem(name, id);
                ddlMenu.Items.Add(item);
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            AdInfo fModel = new AdInfo();
            fModel.no = Utils.GetDateTimeCode();
            fModel.class_id = int.Parse(this.ddlMenu.SelectedValue);
            fModel.target_url = this.txtTargetUrl.Text.Trim();
            fModel.description = this.txtDescription.Text.Trim();
            fModel.file_path = this.txtFilepath.Text.Trim();
            // A blank start time becomes DateTime.MinValue and a blank end time becomes
            // DateTime.MaxValue, which leaves that side of the run open. Non-blank text that
            // DateTime.Parse can't read throws.
            fModel.start_time = (this.txtStarttime.Text.Trim() == "") ? DateTime.MinValue : DateTime.Parse(this.txtStarttime.Text.Trim());
            fModel.end_time = (this.txtEndtime.Text.Trim() == "") ? DateTime.MaxValue : DateTime.Parse(this.txtEndtime.Text.Trim());
            fModel.type = int.Parse(this.rblAdType.SelectedValue);
            // Width and height are parsed strictly, so blank or non-numeric input throws; a blank order is 0.
            fModel.width = int.Parse(this.txtWidth.Text.Trim());
            fModel.height = int.Parse(this.txtHeight.Text.Trim());
            fModel.target_html_id = this.txtTargetid.Text.Trim();
            // Type 0 keeps the code typed into the form. Any other type asks GetAdCoder for the
            // code, passing the model as filled so far, so the fields set above are already in
            // place and those below are not.
            fModel.code = fModel.type == 0 ? this.txtCodestr.Text.Trim() : bllAd.GetAdCoder(fModel);
            fModel.order = (this.txtOrder.Text.Trim() == "") ? 0 : int.Parse(this.txtOrder.Text.Trim());
            fModel.disabled = this.cbxDisabled.Checked;
            // Add's boolean result only chooses which message is shown.
            if (bllAd.Add(fModel))
            {
                ShowMessager("添加成功!", Type_Message.Ok);
            }
            else
            {
                ShowMessager("添加失败!", Type_Message.Error);
            }
        }
    }
}
