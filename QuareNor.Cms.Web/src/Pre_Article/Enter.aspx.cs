/*
 * Lists the site's channels in a Repeater as an indented tree, using either the ordered list or
 * the no-list sequence. Page_Load checks access and reads the orderby query value. On first load
 * only, BindData fills the model-name dictionary and then binds the channel table. As each row is
 * bound, rptMenuList_ItemDataBound picks a folder or file icon and an indent width from the row's
 * no_list_len and is_single values.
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
using QuareNor.Cms.BLL;
using System.Collections.Generic;

namespace QuareNor.Cms.Web.Admin.Pre_Article
{
    public class Enter : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptMenuList;

        private QuareNor.Cms.BLL.Channel bllChannel = new QuareNor.Cms.BLL.Channel();
        /// <summary>
        /// Starts true, so the ordered list is the default; Page_Load clears it only for an
        /// explicit orderby value.
        /// </summary>
        private bool isOrder = true;

        /// <summary>
        /// Maps model id to model name. It is filled only in BindData, so on a postback it stays
        /// empty and GetSysModelName falls back for every key.
        /// </summary>
        private Dictionary<string, string> sysModelList = new Dictionary<string, string>();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // The comparison ignores case: ?orderby=ORDER keeps the ordered list, while
            // ?orderby=nolist switches to GetNolistList. A missing orderby keeps the default.
            if (Request.QueryString["orderby"] != null && Request.QueryString["orderby"].ToLower() != "order")
            {
                isOrder = false;
            }
            if (!IsPostBack)
            {
                BindData();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            //初始化当前系统模型列表
            SysModel bllSysModel = new SysModel();
            DataTable dtSysModel = bllSysModel.GetList("");
            foreach (DataRow dr in dtSysModel.Rows)
            {
                // Dictionary.Add throws ArgumentException if two model rows share the same id.
                sysModelList.Add(dr["id"].ToString(), dr["name"].ToString());
            }

            DataTable dt = isOrder ? bllChannel.GetOrderList("") : bllChannel.GetNolistList("");
            // Binding raises ItemDataBound once per row, after the dictionary above is already
            // filled.
            rptMenuList.DataSource = dt.DefaultView;
            rptMenuList.DataBind();
        }

        /// <summary>
        /// 通过key索引名称
        /// </summary>
        /// <param name="sysModelIdKey"></param>
        /// <returns></returns>
        protected string GetSysModelName(string sysModelIdKey)
        {
            string name = "";
            // An id with no loaded model, including every id on a postback, returns the fixed
            // unknown-model text.
            if (sysModelList.TryGetValue(sysModelIdKey, out name))
            {
                return name;
            }
            return "未知模型";
        }

        /// <summary>
        /// 绑定数据时绑定处理事件
        /// </summary>
        protected void rptMenuList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only data items get an
            // icon.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");
                // {0} is the indent width in pixels, {1} is the branch connector image and {2} is
                // the folder or file image.
                const string strFIRST = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                const string strFICO = "<img src=../images/openfolder.gif align=absmiddle />";  //文件夹-根-开
                const string strFIC = "<img src=../images/folder.gif align=absmiddle />";     //文件夹-根-关
                const string strFTIC = "<img src=../images/t.gif align=absmiddle />";           //文件夹下一级图片
                const string strFIPIC = "<img src=../images/file.gif align=absmiddle />";           //文件头图片
                const string strFIFO = "<img src=../images/fopenfolder.gif align=absmiddle />";           //单页根图片

                DataRowView rowReview = (DataRowView)e.Item.DataItem;
                // int.Parse throws if no_list_len is empty or not an integer.
                int number = int.Parse(rowReview["no_list_len"].ToString());
                //一级栏目
                if (number == 1)
                {
                    labName.Font.Bold = true;
                    if (rowReview["is_single"].ToString() == "1")
                    {
                        litFirst.Text = strFIFO; //单页根文件夹图片
                    }
                    else
                    {
                        litFirst.Text = strFICO; //文件夹-根-开 图片
                    }
                }
                else
                {
                    if (rowReview["is_single"].ToString() == "1")
                    {
                        // The indent is 20px per level, so a row with no_list_len 3 gets a 60px
                        // right-aligned span holding t.gif and then file.gif.
                        litFirst.Text = string.Format(strFIRST, number * 20, strFTIC, strFIPIC); //单页子文件图片
                    }
                    else
                    {
                        litFirst.Text = string.Format(strFIRST, number * 20, strFTIC, strFIC); //文件夹下一级图片
                    }
                }
            }
        }
    }
}
