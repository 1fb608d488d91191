/*
 * Lists the names of the subdirectories under the template root, one per style, in a Repeater, and
 * does this only on first load. The root is the site RootPath joined with the hidden field's value
 * as it stands at load time.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Create
{
    public class SetTemplet : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptTemplet;
        protected System.Web.UI.WebControls.HiddenField hidTempletRoot; //模板路径

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                InitData();
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // 当前栏目 模板路径
            string[] dirs = System.IO.Directory.GetDirectories(SiteConfig.RootPath + hidTempletRoot.Value);

            // 当前风格路径
            List<string> list = new List<string>();

            foreach (string dir in dirs)
            {
                // For a directory path, GetFileName returns its last segment, so only the folder
                // name is bound.
                string name = System.IO.Path.GetFileName(dir);
                list.Add(name);
            }
       
            // 返回风格路径
            rptTemplet.DataSource = list;
            rptTemplet.DataBind();

        }

       
  
    }
}
