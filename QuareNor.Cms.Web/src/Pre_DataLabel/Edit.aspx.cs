/*
 * Edit page for one data label. The first GET loads the record picked by the id query value into
 * the form and into protected fields. A postback of the update button reloads that record,
 * overwrites its key and value from the posted form, and saves it. A hidden field keeps the
 * referring page across postbacks so that a successful save can send the user back there.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Pack;
using FredCK.FCKeditorV2;

namespace QuareNor.Cms.Web.Admin.Pre_DataLabel
{
    /// <summary>
    /// 编辑数据标签
    /// </summary>
    public partial class Edit : AdminPager
    {
        QuareNor.Cms.BLL.DataLabel bllDataLabel = new QuareNor.Cms.BLL.DataLabel();
        /// <summary>
        /// Record id from the query string. It stays "0" when id is absent, and then InitData loads
        /// nothing.
        /// </summary>
        string sid = "0";

        /// <summary>
        /// Label type, editor content and editor size. They are protected so the .aspx markup can
        /// read them, and the size defaults apply unless the record's depth overrides them.
        /// </summary>
        protected int editType = 0;
        protected string valContent = "";
        protected string lbWidth = "580px", lbHeight = "150px";

        protected void Page_Load(object sender, EventArgs e)
        {
            this.CheckPower();
            this.sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                this.InitData();
            }
        }

        #region 载入数据
        private void InitData()
        {
            if (sid != "" && sid != "0")
            {
                DataLabelInfo myInfo = bllDataLabel.GetDataLabelInfo(int.Parse(sid));
                if (myInfo != null)
                {
                    this.editType = myInfo.type;
                    this.txtKey.Text = myInfo.key;
                    this.valContent = myInfo.value;
                    if (myInfo.depth != "")
                    {
                        // depth holds width*height, so "600px*200px" gives 600px and 200px. A
                        // blank side such as "*300px" keeps the 580px default width, and a value
                        // without exactly one '*' keeps both defaults.
                        string[] dps = myInfo.depth.Split(new char[] { '*' });
                        if (dps.Length == 2)
                        {
                            this.lbWidth = dps[0].Trim() != "" ? dps[0] : this.lbWidth;
                            this.lbHeight = dps[1].Trim() != "" ? dps[1] : this.lbHeight;
                        }
                    }
                }
            }

            // The referrer is captured only while the field is empty. The hidden field survives
            // postbacks, so it keeps the page the user came from rather than this page after a
            // postback.
            if (this.hidReferrer.Value.Trim() == "")
            {
                System.Uri ur = Request.UrlReferrer;
                if (ur != null)
                {
                    this.hidReferrer.Value = ur.ToString();
                }
            }
        }
        #endregion

        //修改
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            this.CheckReadOnly();
            DataLabelInfo myInfo = bllDataLabel.GetDataLabelInfo(int.Parse(sid));
            myInfo.key = this.txtKey.Text.Trim();

            // The content is read from the raw posted field fckBox, not from a server control.
            myInfo.value = Request.Form["fckBox"];
            if (bllDataLabel.Update(myInfo))
            {
                string _url = hidReferrer.Value.Trim();
                string _url1 = Request.Url != null ? Request.Url.ToString() : Request.RawUrl;
                // With no referrer, or one that points back at this page, only the message is
                // shown. Otherwise IsGotoMessager decides between showing the message and
                // redirecting to the referrer.
                if (_url == "" || _url == _url1)
                {
                    base.ShowMessager("修改成功！", Type_Message.Ok);
                }
                else
                {
                    if (base.IsGotoMessager() == true)
                    {
                        base.ShowMessager("修改成功！", Type_Message.Ok);
                    }
                    else
                    {
                        Response.Redirect(_url);
                    }
                }
            }
            else
            {
                base.ShowMessager("修改失败！", Type_Message.Error);
            }
        }

    }
}
