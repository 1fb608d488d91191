/*
 * Wraps the data-access DataForm for the business layer. Most members forward straight to one
 * private DAL instance, while the form methods read posted HTTP fields and turn them into record
 * operations. CheckDataForm rejects a missing or disabled form and, when login is required, a
 * session without a user. UpdateDataForm and DeleteDataForm read that session user without a null
 * check, so CheckDataForm must run before them. AddDataForm, UpdateDataForm and DeleteDataForm
 * copy posted values prefixed with "dat_" into the DataFormInfo and call the matching record
 * method, returning a bool plus a fixed JSON string. GetAndWhere builds one " and ..." fragment
 * for the filter strings that the list and count calls take.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.DAL;
using System.Web;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// DataForm
    /// </summary>
    public class DataForm
    {
        /// <summary>
        /// Every forwarding member uses this one DAL object, created together with the BLL object.
        /// </summary>
        private readonly QuareNor.Cms.DAL.DataForm dal = new QuareNor.Cms.DAL.DataForm();
        public DataForm()
        { }
        public delegate void ModIfy(string sender);

        #region  BasicMethod
        #region 公共方法===================================================================
        /// <summary>
        /// Reads a static value on the DAL class, so it needs no instance and is the same for every
        /// DataForm object.
        /// </summary>
        public static string GetTableName(){return QuareNor.Cms.DAL.DataForm.currTableName;}
        public bool Add(QuareNor.Cms.Model.DataFormInfo model){return dal.Add(model);}
        public bool Update(QuareNor.Cms.Model.DataFormInfo model){return dal.Update(model);}
        public bool Update(List<Model_Field> fields,string andWhere){return dal.Update(fields,andWhere);}
        public bool Delete(int id){return dal.Delete(id);}
        public QuareNor.Cms.Model.DataFormInfo GetDataFormInfo(int id){return dal.GetDataFormInfo(id);}
		public QuareNor.Cms.Model.DataFormInfo GetDataFormInfo(NameValueCollection requests){return dal.GetDataFormInfo(requests);}
        public string[] GetArray(string colNames, string andWhereOrderBy){return dal.GetArray(colNames, andWhereOrderBy);}
        public object GetSingle(string colName, string andWhereOrderBy){return dal.GetSingle(colName, andWhereOrderBy);}
        public bool Exists(int id){return dal.Exists(id);}
        public bool Exists(string andWhere){return dal.Exists(andWhere);}
        public DataTable GetList(string andWhereOrderBy){return dal.GetList(andWhereOrderBy);}
        public DataTable GetList(int topCount, string andWhereOrderBy){return dal.GetList(topCount,andWhereOrderBy);}
        /// <summary>
        /// Counts matching rows with the same andWhere first, then hands that total to the DAL page
        /// query and back to the caller through recordCount. Note that this method takes orderBy
        /// before andWhere, but the DAL call takes them in the reverse order.
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, string colNames, string orderBy, string andWhere, out int recordCount){
			recordCount = dal.GetCount(andWhere);
			return dal.GetList(pageSize,currPageCount,recordCount,colNames,andWhere,orderBy);
		}
        public int GetCount(string andWhereOrderBy) {return dal.GetCount(andWhereOrderBy);}
        #endregion
        
        #region 记录方法===================================================================
        public bool AddRecord(QuareNor.Cms.Model.DataFormInfo model){return dal.AddRecord(model);}
        public bool UpdateRecord(QuareNor.Cms.Model.DataFormInfo model, string andWhere) {return dal.UpdateRecord(model,andWhere);}
        public bool DeleteRecord(QuareNor.Cms.Model.DataFormInfo model, string andWhere){return dal.DeleteRecord(model, andWhere);}
        public DataTable GetRecordList(QuareNor.Cms.Model.DataFormInfo model, int topCount, string andWhere){return dal.GetRecordList(model, topCount,andWhere);}
        /// <summary>
        /// Paged list of the form's own records: the count and the page query both take the model,
        /// so they run against the same data table with the same filter.
        /// </summary>
        public DataTable GetRecordList(QuareNor.Cms.Model.DataFormInfo model, int pageSize, int currPageCount, string colNames, string andWhere,string orderBy,out int recordCount)
        {
			recordCount = dal.GetRecordCount(model,andWhere);
			return dal.GetRecordList(model, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
		}
        /// <summary>
        /// The count here takes only model and andWhere and ignores the join arguments, so
        /// recordCount reflects the filter on the main table alone.
        /// </summary>
        public DataTable GetRecordList(QuareNor.Cms.Model.DataFormInfo model, int pageSize, int currPageCount, string colNames, string andWhere, string orderBy, out int recordCount, string joinAsTableName, string joinColNames, string joinOn)
        {
            recordCount = dal.GetRecordCount(model, andWhere);
            return dal.GetRecordList(model, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy, joinAsTableName, joinColNames, joinOn);
        }
        public int GetRecordCount(QuareNor.Cms.Model.DataFormInfo model, string andWhere) {return dal.GetRecordCount(model,andWhere);}
        #endregion
        #endregion

		/// <summary>
		/// 搜索字
		/// </summary>
		/// <param name="strOperate">操作符</param>
		/// <param name="strField">字段</param>
		/// <param name="strValue">值</param>
		/// <param name="strType">数据类型</param>
		/// <returns>生成的SQL</returns>
        public string GetAndWhere(string strOperate, string strField, string strValue, string strType)
        {
            // Matches strOperate without regard to case; a null operator throws at ToLower. Every
            // non-empty result starts with " and ", so callers can append it to an existing where
            // string, while unsupported combinations return "" and the condition is dropped.
            switch (strOperate.ToLower())
            {
                // Only string fields get a like clause; the value is wrapped as %value% before
                // FieldFilter, so "abc" becomes a contains match.
                case "like":
					if (strType == "string")
                        return " and " + strField + " like " + SqlHelper.FieldFilter("%" + strValue + "%");
                    else
                        return "";
                // A numeric value on an integer field goes in bare, so field age and value 30 give
                // " and age=30". Any other type or value goes through FieldFilter instead.
                case "equals":
                    if (strType == "integer" && QuareNor.Common.Utils.IsNumeric(strValue))
                        return " and " + strField + "=" + strValue;
                    else
                        return " and " + strField + "=" + SqlHelper.FieldFilter(strValue);
                // Same rule as equals, using <>.
                case "notequals":
                    if (strType == "integer" && QuareNor.Common.Utils.IsNumeric(strValue))
                        return " and " + strField + "<>" + strValue;
                    else
                        return " and " + strField + "<>" + SqlHelper.FieldFilter(strValue);
                // Accepts only integer and datetime types. A numeric integer goes in bare, a
                // non-numeric integer or any datetime value goes through FieldFilter, and any
                // other type yields "".
                case "greatthan":
                    if (strType == "integer" && QuareNor.Common.Utils.IsNumeric(strValue))
                        return " and " + strField + ">" + strValue;
                    else if (strType == "integer" || strType == "datetime")
                        return " and " + strField + ">" +  SqlHelper.FieldFilter(strValue);
                    else
                        return "";
                // Mirrors greatthan, using <.
                case "lessthan":
                    if (strType == "integer" && QuareNor.Common.Utils.IsNumeric(strValue))
                        return " and " + strField + "<" + strValue;
                    else if (strType == "integer" || strType == "datetime")
                        return " and " + strField + "<" + SqlHelper.FieldFilter(strValue);
                    else
                        return "";
                // An unknown operator adds no condition.
                default:
                    return "";
            }
        }
		/// <summary>
		/// 表单添加记录
		/// </summary>
		/// <param name="context">HttpContext</param>
		/// <param name="bllDataForm">BLLDataForm</param>
		/// <param name="dfInfo">DataFormInfo</param>
		/// <param name="resultJson">结果json</param>
		/// <returns></returns>
        public bool AddDataForm(HttpContext context, QuareNor.Cms.BLL.DataForm bllDataForm, DataFormInfo dfInfo, out string resultJson)
        {
            // operate_fields is a comma-separated list of key:value pairs, and only the trimmed
            // key is used, as the posted name "dat_" + key. For example, "title:a,body:b" reads
            // dat_title and dat_body. Entries without exactly one colon are skipped.
            string[] arrItems = dfInfo.operate_fields.Split(',');
            foreach (string item in arrItems)
            {
                string[] arrItem = item.Split(':');
                if (arrItem.Length == 2)
                {
                    string strKey = arrItem[0].Trim();
                    // Keys absent from the post are skipped rather than added as empty, so the
                    // record gets only what was sent; values that are present are trimmed.
                    if (context.Request.Form["dat_" + strKey] != null)
                    {
                        string strValue = context.Request.Form["dat_" + strKey].Trim();
                        dfInfo.AddField(strKey, strValue);
                    }
                }
            }
            // The result text is fixed, and on success "error" holds the string "null", not a JSON
            // null.
            if (bllDataForm.AddRecord(dfInfo))
            {
				resultJson="{\"success\": true, \"error\": \"null\"}";
                return true;
            }
            else
            {
				resultJson="{\"success\": false, \"error\": \"操作表单错误，添加数据失败！\"}";
                return false;
            }
        }
		/// <summary>
		/// 表单修改记录
		/// </summary>
		/// <param name="context">HttpContext</param>
		/// <param name="bllDataForm">BLLDataForm</param>
		/// <param name="dfInfo">DataFormInfo</param>
		/// <param name="resultJson">结果json</param>
		/// <returns></returns>
        public bool UpdateDataForm(HttpContext context, QuareNor.Cms.BLL.DataForm bllDataForm, DataFormInfo dfInfo, out string resultJson)
        {
            // Takes the record id from the posted field named after table_id_name. A missing field
            // becomes "" and fails the numeric check below, as does any non-numeric value, before
            // the id is joined unquoted into the where clause.
            string id =(context.Request.Form["dat_" + dfInfo.table_id_name]==null) ? "": context.Request.Form["dat_" + dfInfo.table_id_name].Trim();
            if (!QuareNor.Common.Utils.IsNumeric(id))
            {
				resultJson = "{\"success\": false, \"error\": \"操作表单错误，数据表ID必须是整数！\"}";
                return false;
            }
			// Reads the session user without a null check when is_logined is 1, which relies on
			// CheckDataForm having confirmed the session; otherwise username stays "".
			string username = dfInfo.is_logined==1 ? context.Session["QuareNor_User"].ToString():"";
			//====================================================================
			//如果操作自定义用户表导致提升权限,所以特殊处理避免非法入侵,只能允许单条记录更新
			if (dfInfo.table_name == UserConfig.UsersTableName) {
				// For the users table, looks up the stored id of the session username and compares
				// it as text with the posted id, so only the caller's own row passes.
				string currId = IUser.GetObjectString(UserConfig.GetFieldName("id"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(username));
				if (currId != id)
				{
					resultJson = "{\"success\": false, \"error\": \"操作表单错误，非法操作表单！\"}";
					return false;
				}
			}
            //====================================================================
            string[] arrItems = dfInfo.operate_fields.Split(',');
            // Collects fields exactly as AddDataForm does; the id field is included as well if
            // operate_fields lists it.
            foreach (string item in arrItems)
            {
                string[] arrItem = item.Split(':');
                if (arrItem.Length == 2)
                {
                    string strKey = arrItem[0].Trim();
                    if (context.Request.Form["dat_" + strKey] != null)
                    {
                        string strValue = context.Request.Form["dat_" + strKey].Trim();
                        dfInfo.AddField(strKey, strValue);
                    }
                }
            }
			// Limits the update to the row whose id column equals the id already checked as
			// numeric.
			if (bllDataForm.UpdateRecord(dfInfo, " and " + dfInfo.table_id_name + "=" + id))
            {
				resultJson="{\"success\": true, \"error\": \"null\"}";
                return true;
            }
            else
            {
                resultJson="{\"success\": false, \"error\": \"操作表单错误，修改数据失败！\"}";
                return false;
            }
        }
		/// <summary>
		/// 表单删除记录
		/// </summary>
		/// <param name="context">HttpContext</param>
		/// <param name="bllDataForm">BLLDataForm</param>
		/// <param name="dfInfo">DataFormInfo</param>
		/// <param name="resultJson">结果json</param>
		/// <returns></returns>
        public bool DeleteDataForm(HttpContext context, QuareNor.Cms.BLL.DataForm bllDataForm, DataFormInfo dfInfo, out string resultJson)
        {
			// Extracts the id and checks that it is numeric, as UpdateDataForm does.
			string id =(context.Request.Form["dat_" + dfInfo.table_id_name]==null) ? "": context.Request.Form["dat_" + dfInfo.table_id_name].Trim();
			if (!QuareNor.Common.Utils.IsNumeric(id))
			{
				resultJson = "{\"success\": false, \"error\": \"操作表单错误，数据表ID必须是整数！\"}";
				return false;
			}
			string username = dfInfo.is_logined==1 ? context.Session["QuareNor_User"].ToString():"";
			//====================================================================
			//如果操作自定义用户表导致提升权限,所以特殊处理避免非法入侵,只能允许单条记录更新
			if (dfInfo.table_name == UserConfig.UsersTableName) {
				// The same own-row rule as in UpdateDataForm applies to deletes on the users
				// table.
				string currId = IUser.GetObjectString(UserConfig.GetFieldName("id"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(username));
				if (currId != id)
				{
					resultJson = "{\"success\": false, \"error\": \"操作表单错误，非法操作表单！\"}";
					return false;
				}
			}
			// No posted fields are collected for a delete; only the id condition is passed.
			if (bllDataForm.DeleteRecord(dfInfo, " and " + dfInfo.table_id_name + "=" + id))
			{
				resultJson = "{\"success\": true, \"error\": \"null\"}";
				return true;
			}
			else
			{
				resultJson = "{\"success\": false, \"error\": \"操作表单错误，删除数据失败！\"}";
				return false;
			}
        }
		/// <summary>
		/// 验证用户
		/// </summary>
		/// <param name="context">HttpContext</param>
		/// <param name="dfInfo">DataFormInfo</param>
		/// <param name="resultJson">结果json</param>
		/// <returns></returns>
        public bool CheckDataForm(HttpContext context, QuareNor.Cms.Model.DataFormInfo dfInfo, out string resultJson)
        {
            // Any exception inside, such as one from session access, becomes a generic failure
            // JSON rather than propagating.
            try
            {
                if (dfInfo == null)
                {
                    resultJson = "{\"success\": false, \"error\": \"操作表单错误，formid表单不存在！\"}";
                    return false;
                }
                // Only state 0 is rejected; any other value counts as enabled.
                if (dfInfo.state == 0)
                {
                    resultJson = "{\"success\": false, \"error\": \"操作表单错误，表单已禁用！\"}";
                    return false;
                }
				string username = "";
				// Login is required only when is_logined is exactly 1, and the session key checked
				// is the same one UpdateDataForm and DeleteDataForm read.
				if (dfInfo.is_logined == 1)
				{
					string sessionName = "QuareNor_User";
					if (context.Session[sessionName] == null)
					{
						resultJson = "{\"success\": false, \"error\": \"操作表单错误，您未登陆请先登陆后再操作！\"}";
						return false;
					}
					username = context.Session[sessionName].ToString();
				}
                resultJson = "{\"success\": true, \"error\": \"null\"}";
                return true;
            }
            catch
            {
                resultJson = "{\"success\": false, \"error\": \"操作表单异常！\"}";
                return false;
            }
        }


       
    }
}
