/*
 * Adds or edits one user record through an admin form whose HTML comes from
 * Sys.Info.users_admin_html. The query value t chooses add or edit, and id selects the record. On
 * first load the record's columns are serialized into jsonString under keys made of nam_ plus the
 * column name. On submit, btnUpdate_Click reads back the posted fields with that prefix, keeps
 * those that name user fields, hashes a changed password and then adds or updates the user.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_User
{
    public class SetUser : QuareNor.Cms.Page.AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litUserHtml;
        protected System.Web.UI.WebControls.Button btnUpdate;

        User bllUser = new User();
        GroupAdmin bllGroupAdmin = new GroupAdmin();

        string type= "add";
        int sid = 0;//此值用于主键
        public string jsonString = "";

        protected void Page_Load(object sender, EventArgs e)
        {

            CheckPower();
            // int.Parse throws on a non-numeric id, and a missing id gives 0.
            sid = Request.QueryString["id"] == null ? 0 : int.Parse(Request.QueryString["id"].Trim());
            type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();

            //根据类型构建相应的页面
            switch (type) 
            {
                case "add": btnUpdate.Text = " 添加 "; break;//添加界面
                case "edit": btnUpdate.Text = " 修改 "; break;//编辑界面
                // Any other t shows the error, but Page_Load still goes on to InitData.
                default:
                    ShowMessager("字段绑定失败，请从正确路径入口！", MessageType.Error);
                    break;
            }

            if (!IsPostBack)
            {
                InitData();
            }
        }
       

        private void InitData()
        {
            DataRow dt2 = QuareNor.Cms.BLL.User.GetUserDataRow(sid.ToString());//独立记录
            string str1 = Sys.Info.users_admin_html;

            // When no row is found, jsonString stays empty.
            if (dt2 != null)
            {

                System.Text.StringBuilder strjson = new System.Text.StringBuilder();

                strjson.Append("{");
                bool isFirst = true;
                for (int i = 0, c = dt2.Table.Columns.Count; i < c; i++)
                {

                    string nam = dt2.Table.Columns[i].ColumnName;
                    // Names and values are escaped with JavaScriptStringEncode so quotes and
                    // backslashes stay inside the JSON string literals.
                    string val = HttpUtility.JavaScriptStringEncode(dt2[nam].ToString());

                    // isFirst only decides whether a comma goes before the pair.
                    if (isFirst) //可以不用再考虑{,},主要再数据属性中是不会有此字符出现的。
                    {
                        strjson.Append("\"nam_" + HttpUtility.JavaScriptStringEncode(nam) + "\": \"" + val + "\"");
                        isFirst = false;
                    }
                    else
                    {
                        strjson.Append(",\"nam_" + HttpUtility.JavaScriptStringEncode(nam) + "\": \"" + val + "\"");
                    }
                }
                strjson.Append("}");
                this.jsonString = strjson.ToString();
                
            }
            this.litUserHtml.Text = str1;
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

			#region admin
            // The stored row supplies the current username for the message and the uniqueness
            // check, and the stored password for the change test.
            DataRow dt = QuareNor.Cms.BLL.User.GetUserDataRow(sid.ToString());//独立记录
            string usernam = dt == null ? "" : dt[WebConfig.GetUserField("username")].ToString();
            // {0} takes the action (add or edit) and {1} the outcome.
            string strmess = usernam == "" ? "{0}用户{1}！" : "{0}用户--<b>[" + usernam + "]</b>--{1}！";
            MessageType mestatus = MessageType.Unknown;//success error

            int reqTotal = Request.Form.Keys.Count;

            UserInfo li = new UserInfo();
            try
            {

                //遍历动态表单
                for (int j = 0; j < reqTotal; j++)
                {
                    if (Request.Form.Keys[j].StartsWith("nam_"))
                    {
                        //nam_titles
                        string KeyHtml = Request.Form.Keys[j].Substring(4);//用户表相应字段名
                        // Only keys that name a user field are added; other posted keys are
                        // ignored.
                        if (QuareNor.Cms.BLL.User.ExistsField(KeyHtml))
                        {
                            object fieldvalue = QuareNor.Cms.BLL.User.ConvertToObject(KeyHtml, Request.Form["nam_" + KeyHtml]);
                            //新填的密码按会员登录的方式加密，未改动的密码原样保留
                            if (KeyHtml == WebConfig.GetUserField("password") && (dt == null || dt[KeyHtml].ToString() != Request.Form["nam_" + KeyHtml]))
                            {
                                // An unchanged field posts back the stored value, which is then
                                // kept as is. On add, dt is null, so the password is always
                                // hashed.
                                fieldvalue = QuareNor.Cms.BLL.User.Hasher(Request.Form["nam_" + KeyHtml]);
                            }
                            li.AddField(KeyHtml, fieldvalue);
                        }
                    }
                }

                string newName = li.GetFieldToString(WebConfig.GetUserField("username"));
                // The uniqueness check runs only when the name differs from the stored one. On add
                // the stored name is empty, so any non-empty name is checked.
                if (newName != usernam && QuareNor.Cms.BLL.User.Exists(newName))
                {
                    strmess = string.Format(strmess, type == "add" ? "添加" : "修改", "失败，该用户名已被使用");
                    mestatus = MessageType.Error;
                }
                else if (type == "add")
                {
                    //添加



                    if (QuareNor.Cms.BLL.User.Add(li))
                    {
                        strmess = string.Format(strmess, "添加", "成功");
                        mestatus = MessageType.Ok;
                    }
                    else
                    {
                        strmess = string.Format(strmess, "添加", "失败");
                        mestatus = MessageType.Error;
                    }

                }
                else
                {
                    //修改

                    if (dt != null)
                    {

                        if (QuareNor.Cms.BLL.User.Update(sid, li))
                        {

                            strmess = string.Format(strmess, "修改", "成功");
                            mestatus = MessageType.Ok;
                        }
                        else
                        {

                            strmess = string.Format(strmess, "修改", "失败");
                            mestatus = MessageType.Error;
                        }

                    }
                    else
                    {

                        // Editing needs the stored row; without it nothing is updated.
                        strmess = string.Format(strmess, "修改", "失败，该用户已被删除或不存在");
                        mestatus = MessageType.Error;
                    }

                    

                }

            }
            catch (Exception exp)
            {
                // Any exception, such as a conversion or database error, replaces the message with
                // its text.
                strmess = "操作用户失败->" + exp.Message;
                mestatus = MessageType.Error;
            }
            #endregion

            ShowMessager(strmess, mestatus);
        }
    }
}
