/*
 * After the power check, shows the secondary-table search index entries for the signed-in admin's
 * site model in one list without paging. The repeater is bound only on the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;

/// <summary>
/// 副表索引
/// </summary>
namespace QuareNor.Cms.Web.Admin.Pre_FieldSearch
{
    public class Admin : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater_admin;

        #region 实例BLL
        /// <summary>
        /// 副表索引
        /// </summary>
        FieldSearch bllFieldSearch = new FieldSearch();
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            //管理员权限验证标记
            CheckPower();
            if (!IsPostBack)
            {

                //管理员列表绑定
                Repeater_admin_bind();
            }
        }

        /// <summary>
        /// 副表索引列表绑定
        /// </summary>
        private void Repeater_admin_bind()
        {
            // The rows are limited to adminer.sys_model_id, and the second argument is passed as
            // an empty string.
            DataTable dt = bllFieldSearch.GetList(adminer.sys_model_id, "");
            Repeater_admin.DataSource = dt.DefaultView;
            Repeater_admin.DataBind();
        }
    }
}
