/*
 * Renders an ASP.NET rich-text editor as a posted field (a hidden input or a hidden textarea)
 * followed by an iframe that loads editor pages from a folder under RootPath. All settings except
 * EType are kept in ViewState, so they survive postbacks. EType is a plain field and must be set
 * again on every request. Text first reads the value posted back in that field and falls back to
 * ViewState. RenderContents writes only an error message when RootPath is blank.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace QuareNor.Pack.Editer
{
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal)]
	[DefaultProperty("RootPath")]
	[ToolboxData("<{0}:EditerBox runat=server></{0}:EditerBox>")]
	[DefaultEvent("UploadChanged")]
    public class EditBox : Panel, INamingContainer
	{
        /// <summary>
        /// 编辑器类型
        /// </summary>
        public EditType EType = EditType.Msn;

        #region 属性

        /// <summary>
        /// 登录URL
        /// </summary>
        [Description("登录url"), Category("输出")]
        public string LoginUrl
        {
            get
            {
                object obj = this.ViewState["LoginUrl"];
                // When LoginUrl is unset it falls back to "/ubb". It is only used in the query
                // string of the disabled-editor iframe.
                return (obj == null) ? "/ubb" : (string)obj;
            }
            set
            {
                this.ViewState["LoginUrl"] = value;
            }
        }
        /// <summary>
        /// 注册页面URL
        /// </summary>
        [Category("外部的"), Description("注册url")]
        public string RegisterUrl
        {
            get
            {
                object obj = this.ViewState["RegisterUrl"];
                return (obj == null) ? "/ubb" : (string)obj;
            }
            set
            {
                this.ViewState["RegisterUrl"] = value;
            }
        }

        /// <summary>
        /// 获取或设置 EditBox 控件是否可用。
        /// </summary>
        [Description("获取或设置 EditBox 控件是否可用。"), Category("外观")]
        public bool Enable
        {
            get
            {                    
                object obj=this.ViewState["Enable"];
                // Enable is false until it is set, so a fresh control renders disabled_editor.html
                // rather than the editable page.
                return (obj!=null && (bool)obj);
            }
            set
            {
                this.ViewState["Enable"]=value;
            }
        }

        /// <summary>
        /// 获取或设置 EditBox 控件相对于 Discuz/temlate 父类目录的路径。
        /// </summary>
        [Category("Appearance"),DefaultValue(""),Localizable(true),Bindable(true)]
        public string RootPath
        {
            get
            {
                string str=(string)this.ViewState["ObvalorEditerRootPath"];
                // An empty RootPath makes RenderContents write an error instead of the editor.
                return (str==null)?String.Empty:str;
            }
            set
            {
                this.ViewState["ObvalorEditerRootPath"] = value;
            }
        }

        /// <summary>
        ///  获取或设置 EditBox 控件的客户端上传成功后调用的函数。
        /// </summary>
        [Category("Appearance"),DefaultValue(""),Localizable(true),Bindable(true)]
        public string ClientUploadFunction
        {
            get
            {
                string str=(string)this.ViewState["ObvalorEditerClientUploadFunction"];
                // The value is passed as funstr to every iframe except the enabled Discuz one.
                return (str==null)?String.Empty:str;
            }
            set
            {
                this.ViewState["ObvalorEditerClientUploadFunction"] = value;
            }
        }

        /// <summary>
        /// 获取或设置 EditBox 控件的文本。
        /// </summary>
        [Category("Appearance"),DefaultValue(""),Localizable(true),Bindable(true)]
        public string Text
        {
            get 
            { 
                string str=GetText();
                // The posted form value wins over ViewState. On a postback that posted the field,
                // assigning Text changes ViewState but not what this getter returns.
                str=(str==null)?((string)this.ViewState["ObvalorEditerText"]):str;
                return (str==null)?String.Empty:str;
            }
            set 
            { 
                this.ViewState["ObvalorEditerText"] = value;
            }
        }
        #endregion

        private string GetText()
        {
            // Reads the posted hidden field named "h" plus the control ID, or in Discuz mode the
            // textarea named by the ID. It returns null on a request that did not post that
            // field, such as the first GET.
            if(EType == EditType.Discuz)
            {
                return(HttpContext.Current.Request.Form[this.ID]);
            }
            return(HttpContext.Current.Request.Form["h" + this.ID]);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit (e);
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

        protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
		}

        protected override void RenderContents(HtmlTextWriter output)
        {
            StringBuilder str = new StringBuilder();
            // Purl gets one trailing slash before the mode folder is added. For example, "/ed"
            // becomes "/ed/" and then "/ed/msn/"; "/ed/" stays as it is.
            string Purl = RootPath.Trim().EndsWith("/")?RootPath.Trim():RootPath.Trim()+"/";
            string CurlFun = ClientUploadFunction.Trim();	
            string err="";
            // The value is trimmed first, so a RootPath of only spaces counts as unset.
            if(RootPath.Trim()=="")
            {
                err += "<br><pre> 组件根目录未设置！</pre>";
            }
            if(err!="")
            {
                output.Write(err);
                return;
            }
            switch(EType)
            {
                case EditType.Msn:
                    Purl+="msn/";
                    // The hidden field is named "h" plus the ID, the key GetText reads in Msn
                    // mode. Its value is trimmed and HTML-encoded so quotes cannot end the
                    // attribute.
                    str.Append("<input id=\"h" + this.ID + "\" name=\"h" + this.ID + "\" type=\"hidden\" value=\"" + HttpUtility.HtmlEncode(this.Text.Trim()) + "\" />");
                    if(this.Enable)
                    {
                        // On blur, the iframe's getHTML(true) result is copied into the hidden
                        // field, which is how edited text reaches the server. Width.Value and
                        // Height.Value are written as bare numbers without a unit.
                        str.Append("<iframe style=\"border: none\" id=\"i" + this.ID + "\" name=\"i" + this.ID + "\" src=\"" + Purl + "editor.html?id=h" + this.ID + "&funstr=" + CurlFun + "\" width=\"" + this.Width.Value + "\" height=\"" + this.Height.Value + "\" onblur=\"document.getElementById('h" + this.ID + "').value=document.frames.i" + this.ID + ".getHTML(true);\"></iframe>");
                    }
                    else
                    {
                        // The disabled page is given the bare ID rather than "h" plus the ID. The
                        // style uses the full Unit strings, such as "300px", while TextHeight uses
                        // only the number.
                        str.Append("<iframe src=\"" + Purl + @"disabled_editor.html?id=" + base.ID + "&TextHeight=" + this.Height.Value + "&logurl=" + LoginUrl + "&regurl=" + RegisterUrl + "&funstr=" + CurlFun + "\" name=\"" + base.ID + "_TempFrame\" id=\"" + base.ID + "_TempFrame\" style=\"height:" + this.Height + ";width:" + this.Width + "\" frameborder='0' marginheight='0' marginwidth='0' scrolling='no' allowtransparency='true'></iframe>");
                    }
                    break;
                case EditType.Discuz:
                    Purl+="discuz/";
                    // This field is named by the ID alone, not "h" plus the ID. GetText reads
                    // this key in this mode.
                    str.Append("<textarea name=\"" + base.ID + "\" id=\"" + base.ID + "\" style='display:none'>" + HttpUtility.HtmlEncode(this.Text) + "</textarea>");
                    if(this.Enable)
                    {
                        // This iframe receives only the ID and TextHeight, with no funstr, login
                        // or register URL.
                        str.Append("<iframe src=\"" + Purl + "editor.html?id=" + base.ID + "&TextHeight=" + this.Height.Value + "\" name=\"" + base.ID + "_TempFrame\" id=\"" + base.ID + "_TempFrame\" style=\"height:" + this.Height + ";width:" + this.Width + "\" frameborder='0' marginheight='0' marginwidth='0' scrolling='no' allowtransparency='true'></iframe>");
                    }
                    else
                    {
                        str.Append("<iframe src=\"" + Purl + @"disabled_editor.html?id=" + base.ID + "&TextHeight=" + this.Height.Value + "&logurl=" + LoginUrl + "&regurl=" + RegisterUrl + "&funstr=" + CurlFun + "\" name=\"" + base.ID + "_TempFrame\" id=\"" + base.ID + "_TempFrame\" style=\"height:" + this.Height + ";width:" + this.Width + "\" frameborder='0' marginheight='0' marginwidth='0' scrolling='no' allowtransparency='true'></iframe>");
                    }
                    break;
            }
            // If EType matches neither case, str stays empty and the panel renders no editor
            // markup.
            output.Write(str);
        }
    }
}
