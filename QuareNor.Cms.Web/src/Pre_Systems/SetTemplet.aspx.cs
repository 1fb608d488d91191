/*
 * On the first request, binds the names of the folders found directly under RootPath plus the
 * hidTempletRoot path to a repeater.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public partial class SetTemplet : AdminPager
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                InitData();
            }
        }

        private void InitData()
        {
            // Directory.GetDirectories throws if the combined path does not exist.
            string[] rootPathPaths = Directory.GetDirectories(WebConfig.RootPath + hidTempletRoot.Value);

            List<string> dirNames = new List<string>();
            foreach (string path in rootPathPaths)
            {
                // Path.GetFileName returns the last part of a folder path, so "…\templets\default"
                // gives "default".
                string dirName = Path.GetFileName(path);
                dirNames.Add(dirName);
            }

            rptTemplet.DataSource = dirNames;
            rptTemplet.DataBind();
        }
    }
}
