/*
 * Maps attachment records between AttachmentInfo and the attachment table, using DalHelper for
 * parameterized inserts and updates and for row reads. ToValues supplies the column set shared by
 * AddAttachment and Update. Only AddAttachment adds down_count, so an edit never resets the
 * download counter; that counter changes only through OperationDownCount. Reads return null or 0
 * when no row matches.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 文件附件
    /// </summary>
    public class Attachment
    {
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "attachment";

        private static Dictionary<string, object> ToValues(AttachmentInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("title", model.title);
            values.Add("file_path", model.file_path);
            values.Add("file_type", model.file_type);
            values.Add("file_size", model.file_size);
            values.Add("grade", model.grade);
            // An unset addtime (DateTime.MinValue) is replaced by the current time, so an Update
            // of a model whose addtime was never filled also rewrites the stored time to now.
            values.Add("addtime", model.addtime == DateTime.MinValue ? DateTime.Now : model.addtime);
            return values;
        }

        public AttachmentInfo GetAttachmentInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            AttachmentInfo model = new AttachmentInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.file_path = DalHelper.ToStr(dr["file_path"]);
            model.file_type = DalHelper.ToStr(dr["file_type"]);
            model.file_size = DalHelper.ToInt(dr["file_size"]);
            model.grade = DalHelper.ToInt(dr["grade"]);
            model.addtime = DalHelper.ToDate(dr["addtime"]);
            return model;
        }

        public int GetIdByFilePath(string filepath)
        {
            // Returns 0 when no attachment has this path, because ToInt maps a missing value to 0.
            return DalHelper.ToInt(DalHelper.GetSingle(currTableName, "id", " and file_path=" + SqlHelper.FieldFilter(filepath)));
        }

        public bool AddAttachment(AttachmentInfo model)
        {
            Dictionary<string, object> values = ToValues(model);
            // Added only on insert, so a new row starts at zero downloads.
            values.Add("down_count", 0);
            return DalHelper.Insert(currTableName, values);
        }
        public bool Update(AttachmentInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }

        /// <summary>
        /// 下载次数增减(operation为+或-)
        /// </summary>
        public bool OperationDownCount(int id, string operation, int count)
        {
            // Any operator other than "+" or "-" returns false before any SQL runs, because the
            // operator text is spliced straight into the statement.
            if (operation != "+" && operation != "-")
            {
                return false;
            }
            // For operation "+" and count 3 this builds "down_count=down_count+3". It returns true
            // only when a row with this id was changed.
            return DbHelper.ExecuteSql("update " + currTableName + " set down_count=down_count" + operation + count + " where id=" + id) > 0;
        }

        public object GetSingle(string colName, int id) { return DalHelper.GetSingle(currTableName, colName, " and [id]=" + id); }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        public DataTable GetList(int topCount, string andWhere) { return DalHelper.GetList(currTableName, topCount, "*", andWhere); }
        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(currTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
    }
}
