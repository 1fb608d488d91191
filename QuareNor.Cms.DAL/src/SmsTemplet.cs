/*
 * Reads and writes rows of the SMS template table, whose name is the configured table prefix plus
 * "sms_templet". ToModel builds a SmsTempletInfo from any column-name lookup, so a database row
 * and a posted request collection share one mapping. ToValues gives the column map that Add and
 * Update hand to DalHelper. Row conditions are text fragments beginning with " and ", built here
 * from an integer id.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// 短信发送模板
    /// </summary>
    public class SmsTemplet
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "sms_templet";

        /// <summary>
        /// Each value is read by column name through the given function and passed through a
        /// DalHelper converter, so the same code serves a DataRow and a NameValueCollection.
        /// </summary>
        private static SmsTempletInfo ToModel(Func<string, object> v)
        {
            SmsTempletInfo model = new SmsTempletInfo();
            model.id = DalHelper.ToInt(v("id"));
            model.tmpname = DalHelper.ToStr(v("tmpname"));
            model.mobiles = DalHelper.ToStr(v("mobiles"));
            model.content = DalHelper.ToStr(v("content"));
            return model;
        }

        /// <summary>
        /// id is left out, so Add never writes it and Update never changes it; Update uses model.id
        /// only to pick the row.
        /// </summary>
        private static Dictionary<string, object> ToValues(SmsTempletInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("tmpname", model.tmpname);
            values.Add("mobiles", model.mobiles);
            values.Add("content", model.content);
            return values;
        }

        public bool Add(SmsTempletInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        /// <summary>
        /// Overwrites all three columns of the row whose id matches, e.g. id 5 gives the fragment "
        /// and [id]=5".
        /// </summary>
        public bool Update(SmsTempletInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        public bool Update(List<Model_Field> fields, string andWhere) { return DalHelper.Update(currTableName, fields, andWhere); }
        /// <summary>
        /// True only when ITable.Delete reports more than zero rows removed.
        /// </summary>
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }

        public SmsTempletInfo GetSmsTempletInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            // Returns null when no row matches; otherwise the lambda reads each column from dr by
            // name.
            return dr == null ? null : ToModel(k => dr[k]);
        }
        public SmsTempletInfo GetSmsTempletInfo(NameValueCollection requests)
        {
            // The request keys must match the column names, id included, so a form must carry id
            // for a later Update to target a row.
            return requests == null ? null : ToModel(k => requests[k]);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy) { return ITable.GetArray(currTableName, colNames, andWhereOrderBy); }
        public object GetSingle(string colName, string andWhereOrderBy) { return DalHelper.GetSingle(currTableName, colName, andWhereOrderBy); }
        public bool Exists(int id) { return Exists(" and [id]=" + id); }
        public bool Exists(string andWhere) { return DalHelper.GetCount(currTableName, andWhere) > 0; }
        /// <summary>
        /// Same as the next overload with topCount -1 and all columns.
        /// </summary>
        public DataTable GetList(string andWhereOrderBy) { return DalHelper.GetList(currTableName, -1, "*", andWhereOrderBy); }
        public DataTable GetList(int topCount, string andWhereOrderBy) { return DalHelper.GetList(currTableName, topCount, "*", andWhereOrderBy); }
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return DalHelper.GetList(currTableName, pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }
        public int GetCount(string andWhere) { return DalHelper.GetCount(currTableName, andWhere); }
    }
}
