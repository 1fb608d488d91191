/*
 * Stores email templates with a name, title and content, and reads one back by id or lists them
 * all. It uses the same DalHelper insert, update and row helpers as the other tables. Updates
 * target the row by model.id, which ToValues leaves out of the written columns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
    /// <summary>
    /// Email发送模板
    /// </summary>
    public class EmailTemplet
    {
        //表名
        public static string currTableName = SiteConfig.TablePrefix + "email_templet";

        private static Dictionary<string, object> ToValues(EmailTempletInfo model)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("tmpname", model.tmpname);
            values.Add("title", model.title);
            values.Add("content", model.content);
            return values;
        }

        public EmailTempletInfo GetEmailTempletInfo(int id)
        {
            DataRow dr = DalHelper.GetRow(currTableName, " and [id]=" + id);
            if (dr == null)
            {
                return null;
            }
            EmailTempletInfo model = new EmailTempletInfo();
            model.id = DalHelper.ToInt(dr["id"]);
            model.tmpname = DalHelper.ToStr(dr["tmpname"]);
            model.title = DalHelper.ToStr(dr["title"]);
            model.content = DalHelper.ToStr(dr["content"]);
            return model;
        }

        public bool Add(EmailTempletInfo model) { return DalHelper.Insert(currTableName, ToValues(model)); }
        public bool Update(EmailTempletInfo model) { return DalHelper.Update(currTableName, ToValues(model), " and [id]=" + model.id); }
        public bool Delete(int id) { return ITable.Delete(currTableName, " and [id]=" + id) > 0; }
        /// <summary>
        /// The -1 top count returns every template, in ascending id order.
        /// </summary>
        public DataTable GetList() { return DalHelper.GetList(currTableName, -1, "*", " order by id asc"); }
    }
}
