/*
 * Ajax endpoint that adds, updates or deletes records of a custom data form and writes a JSON
 * reply. Page_Load reads the operation from query value t and the form id from fid. It dispatches
 * to one handler and writes whatever JSON string that handler returns; an unknown operation yields
 * a parameter error. Each handler reloads the form definition into dfInfo and rejects forms
 * without search HTML or list fields. It then passes the definition and a condition string to the
 * data-form layer. Add and update copy posted values into dfInfo before saving, while delete loops
 * over a comma-separated id list.
 */
using System;
using System.Web;
using QuareNor.Common;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_DataForm
{
    public class DataAjax : AdminPager
    {
        private DataForm bllDataForm = new DataForm();
        protected string formId = "0";
        /// <summary>
        /// Shared by the three handlers: each replaces it with a fresh definition before use, and
        /// AddField accumulates the posted values on it.
        /// </summary>
        protected QuareNor.Cms.Model.DataFormInfo dfInfo = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            // 权限检查
            CheckPower();

            // Fallback reply; every branch of the switch below replaces it.
            string json = "{\"success\": false, \"error\": \"未知错误！\"}";

            string operate = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            // Defaults to "0" when absent; the handlers pass it to int.Parse, so it has to be
            // numeric.
            this.formId = Request.QueryString["fid"] == null ? "0" : Request.QueryString["fid"].Trim();

            switch (operate)
            {
                case "add":
                    json = AddData();
                    break;

                case "upt":
                    json = UptData();
                    break;

                case "del":
                    json = DelData();
                    break;

                default:
                    json = "{\"success\": false, \"error\": \"参数错误！\"}";
                    break;
            }

            Response.Write(json);
        }

        //添加数据
        private string AddData()
        {
            // 权限设置：读写删除权限
            CheckReadOnly();

            this.dfInfo = bllDataForm.GetDataFormInfo(int.Parse(formId));
            if (this.dfInfo == null)
            {
                return "{\"success\": false, \"error\": \"表单信息不存在\"}";
            }
            if (this.dfInfo.search_html == "")
            {
                return "{\"success\": false, \"error\": \"表单搜索操作Html为空\"}";
            }
            if (this.dfInfo.search_fields == "")
            {
                return "{\"success\": false, \"error\": \"表单列表字段为空\"}";
            }

            // 获取添加字段，进行数据存储
            string fields_add = this.dfInfo.operate_fields;
            // Each comma-separated piece is split on ':' and only pieces with exactly one colon
            // count; the part before it is the field name. For example "title:a,body:b" reads the
            // posted values dat_title and dat_body, and a field missing from the post is skipped
            // rather than set empty.
            string[] pieces = fields_add.Split(',');
            foreach (string p in pieces)
            {
                string[] pieces2 = p.Split(':');
                if (pieces2.Length == 2)
                {
                    string f = pieces2[0].Trim();
                    if (Request.Form["dat_" + f] != null)
                    {
                        string v = Request.Form["dat_" + f].Trim();
                        this.dfInfo.AddField(f, v);
                    }
                }
            }

            if (bllDataForm.AddRecord(this.dfInfo))
            {
                return "{\"success\": true, \"error\": \"null\"}";
            }
            else
            {
                return "{\"success\": false, \"error\": \"添加数据失败\"}";
            }
        }

        //修改数据
        private string UptData()
        {
            // 权限设置：读写删除权限
            CheckReadOnly();

            this.dfInfo = bllDataForm.GetDataFormInfo(int.Parse(formId));
            if (this.dfInfo == null)
            {
                return "{\"success\": false, \"error\": \"表单信息不存在\"}";
            }
            if (this.dfInfo.search_html == "")
            {
                return "{\"success\": false, \"error\": \"表单搜索操作Html为空\"}";
            }
            if (this.dfInfo.search_fields == "")
            {
                return "{\"success\": false, \"error\": \"表单列表字段为空\"}";
            }

            int curid = 0;
            // A missing or non-numeric id leaves curid at 0, which is rejected below, so an update
            // always names one id.
            int.TryParse(Request.QueryString["id"], out curid);
            if (curid == 0)
            {
                return "{\"success\": false, \"error\": \"修改失败，ID参数错误\"}";
            }

            // 获取添加字段，进行数据存储
            string fields_add = this.dfInfo.operate_fields;
            string[] pieces = fields_add.Split(',');
            foreach (string p in pieces)
            {
                string[] pieces2 = p.Split(':');
                if (pieces2.Length == 2)
                {
                    string f = pieces2[0].Trim();
                    if (Request.Form["dat_" + f] != null)
                    {
                        string v = Request.Form["dat_" + f].Trim();
                        this.dfInfo.AddField(f, v);
                    }
                }
            }

            // The condition is appended as text: with table_id_name "id" and curid 5 it becomes "
            // and id=5".
            if (bllDataForm.UpdateRecord(this.dfInfo, " and " + this.dfInfo.table_id_name + "=" + curid))
            {
                return "{\"success\": true, \"error\": \"null\"}";
            }
            else
            {
                return "{\"success\": false, \"error\": \"修改数据失败\"}";
            }
        }

        //删除数据
        private string DelData()
        {
            // 权限设置：读写删除权限
            CheckReadOnly();

            this.dfInfo = bllDataForm.GetDataFormInfo(int.Parse(formId));
            if (this.dfInfo == null)
            {
                return "{\"success\": false, \"error\": \"表单信息不存在\"}";
            }
            if (this.dfInfo.search_html == "")
            {
                return "{\"success\": false, \"error\": \"表单搜索操作Html为空\"}";
            }
            if (this.dfInfo.search_fields == "")
            {
                return "{\"success\": false, \"error\": \"表单列表字段为空\"}";
            }

            int countall = 0;
            string idlist = Request.QueryString["idlist"] == null ? "" : Request.QueryString["idlist"].Trim();
            // An id list like "3,x,0,7" deletes rows 3 and 7; non-numeric pieces and zero are
            // skipped, and an empty list deletes nothing.
            string[] pieces = idlist.Split(',');
            foreach (string p in pieces)
            {
                int delid;
                if (int.TryParse(p.Trim(), out delid) && delid != 0)
                {
                    // 清除表格数据
                    if (bllDataForm.DeleteRecord(this.dfInfo, " and " + this.dfInfo.table_id_name + "=" + delid))
                    {
                        countall++;
                    }
                }
            }

            // Success is reported even when nothing was deleted; count holds the number of
            // DeleteRecord calls that returned true, written as a string.
            return "{\"success\": true, \"error\": \"null\", \"count\": \"" + countall + "\"}";
        }
    }
}
