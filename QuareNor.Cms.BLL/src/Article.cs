/*
 * Business layer for articles kept in per-model tables. Every method takes a model id that
 * DAL.Article turns into the table to query, and most members pass straight through to the dal
 * instance or to static DAL.Article helpers. Single values such as ids, titles and the publish
 * flag are read with DAL.Article.GetSingle, and a missing row maps to 0, an empty string or false.
 * The list methods are different: they build the " and ..." filter text and any order-by clause
 * themselves before handing it on. The paged variants count the matching rows first, so the count
 * can go into the page query or back out through recordCount.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 文章管理
    /// </summary>
    public class Article
    {
        /// <summary>
        /// Data access object used by the instance members; the static members call DAL.Article's
        /// static helpers directly, so they need no Article instance.
        /// </summary>
        private readonly DAL.Article dal = new QuareNor.Cms.DAL.Article();

        /// <summary>
        /// 获取记录表名称
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public static string GetTableName(int sysModelId)
        {
            // The table name is currTableName with the model id appended, so model 3 maps to
            // currTableName followed by 3; every query in this class runs against that per-model
            // table.
            return DAL.Article.currTableName + sysModelId;
        }

        #region 获取对象
        /// <summary>
        /// 获取记录
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public int GetId(int sysModelId, string no)
        {
            // The record number goes through SqlHelper.FieldFilter before it is placed in the
            // condition, and a missing row yields 0 instead of an exception.
            object obj = DAL.Article.GetSingle(sysModelId, "id", " and [no]=" + SqlHelper.FieldFilter(no));
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取某栏目上一条记录Id
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public int GetPrevId(int sysModelId, int channelId, int id)
        {
            // Looks only within the same channel; ordering by id descending puts the largest id
            // below the given one first. With ids 3, 7 and 12 in a channel and id 7, this returns
            // 3, and it returns 0 when id is already the smallest.
            object obj = DAL.Article.GetSingle(sysModelId, "id", " and id<" + id + " and [channel_id]=" + channelId + " order by id desc");
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取某栏目下一条记录Id
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public int GetNextId(int sysModelId, int channelId, int id)
        {
            // Mirror of GetPrevId: ascending order puts the smallest larger id first, so for ids
            // 3, 7 and 12 and id 7 it returns 12, and 0 after the last record.
            object obj = DAL.Article.GetSingle(sysModelId, "id", " and id>" + id + " and [channel_id]=" + channelId + " order by id asc");
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取隶属栏目Id
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">id</param>
        public int GetChannelId(int sysModelId, int id)
        {
            // A missing record yields 0, the same value that GetPrevId and GetNextId use for
            // "none".
            object obj = DAL.Article.GetSingle(sysModelId, "channel_id", " and id=" + id);
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(obj.ToString());
            }
        }

        /// <summary>
        /// 获取标题
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public string GetTitle(int sysModelId, int id)
        {
            // An empty string stands for both a missing record and an empty title.
            object obj = DAL.Article.GetSingle(sysModelId, "title", " and id=" + id);
            if (obj == null)
            {
                return "";
            }
            else
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// 获取副标题
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public string GetSubTitle(int sysModelId, int id)
        {
            object obj = DAL.Article.GetSingle(sysModelId, "subtitle", " and id=" + id);
            if (obj == null)
            {
                return "";
            }
            else
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// 返回是否生效？
        /// </summary>
        public bool IsPublish(int sysModelId, int id)
        {
            // Only a switchs value whose text is exactly "1" counts as published; a missing record
            // or any other value gives false.
            object obj = DAL.Article.GetSingle(sysModelId, "switchs", " and id=" + id);
            if (obj != null && obj.ToString() == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取记录数
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public int GetCount(int sysModelId, string andwhere)
        {
            return dal.GetCount(sysModelId, andwhere);
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public QuareNor.Cms.Model.ArticleInfo GetArticleInfo(int sysModelId, int id)
        {
            return dal.GetArticleInfo(sysModelId, id);
        }

        /// <summary>
        /// 按格式输出栏目上一条记录
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public string GetPrevFormat(int sysModelId, int channelId, int id, string colNames, string format)
        {
            return dal.GetPrevFormat(sysModelId, channelId, id, colNames, format);
        }

        /// <summary>
        /// 按格式输出栏目下一条记录
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public string GetNextFormat(int sysModelId, int channelId, int id, string colNames, string format)
        {
            return dal.GetNextFormat(sysModelId, channelId, id, colNames, format);
        }

        #endregion

        #region 静态获取

        /// <summary>
        /// 获取字符串受
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="colName">查询字段</param>
        /// <param name="andWhereOrderBy">附加条件查询</param>
        public static string GetObjectString(int sysModelId, string colName, string andWhereOrderBy)
        {
            // colName and andWhereOrderBy reach GetSingle unchanged, so andWhereOrderBy must start
            // with " and " and may carry an order by clause, as GetPrevId and GetNextId do.
            object obj = DAL.Article.GetSingle(sysModelId, colName, andWhereOrderBy);
            if (obj == null)
            {
                return "";
            }
            else
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// 获取字符串数组
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="colNames">查询字段</param>
        /// <param name="andWhereOrderBy">附加条件查询</param>
        public static string[] GetArray(int sysModelId, string colNames, string andWhereOrderBy)
        {
            return DAL.Article.GetArray(sysModelId, colNames, andWhereOrderBy);
        }

        /// <summary>
        /// 获取键值集合
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="colNames">查询字段（不留空）</param>
        /// <param name="id">id</param>
        public StringDictionary GetDictionary(int sysModelId, string colNames, int id)
        {
            // The caller's column list is paired with a fixed filter on the given id, so the
            // dictionary describes one record.
            return dal.GetDictionary(sysModelId, colNames, " and [id]=" + id);
        }

        /// <summary>
        /// 获取模型表行
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">id</param>
        public DataRow GetDataRow(int sysModelId, int id)
        {
            return dal.GetDataRow(sysModelId, id);
        }

        /// <summary>
        /// 得到一个单位的实体
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">id</param>
        public DataRow GetUDataRow(int sysModelId, int id)
        {
            return dal.GetUDataRow(sysModelId, id);
        }

        /// <summary>
        /// 判断表是否存在某字段。
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="colNameList">字段名称（不分大小写）</param>
        public bool ExistsColumn(int sysModelId, string colNameList)
        {
            return dal.ExistsColumn(sysModelId, colNameList);
        }

        #endregion

        #region 增删查改,审查

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public bool Add(int sysModelId, QuareNor.Cms.Model.ArticleInfo model)
        {
            return dal.Add(sysModelId, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        public bool Update(int sysModelId, QuareNor.Cms.Model.ArticleInfo model)
        {
            return dal.Update(sysModelId, model);
        }

        /// <summary>
        /// 更新分页
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">记录Id</param>
        /// <param name="pagestring">分页字符"---ARTICLE_PAGE_BREAK---"</param>
        /// <param name="isPrevpage">保存分页状态</param>
        public bool UpdatePage(int sysModelId, int id, string pagestring, bool isPrevpage)
        {
            return dal.UpdatePage(sysModelId, id, pagestring, isPrevpage);
        }

        /// <summary>
        /// 更新文章部分数据
        /// </summary>
        public bool UpdateData(int sysModelId, QuareNor.Cms.Model.ArticleInfo model)
        {
            return dal.UpdateData(sysModelId, model);
        }

        /// <summary>
        /// 移动文章至回收站或恢复
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="channelId">栏目Id</param>
        /// <param name="id">记录Id</param>
        /// <param name="isToday">true表示从文章表里面移除，false表示回复到文章表</param>
        public bool Delete(int sysModelId, int channelId, int id, bool isToday)
        {
            return dal.Delete(sysModelId, channelId, id, isToday);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">记录Id</param>
        public bool DeleteData(int sysModelId, int id)
        {
            return dal.DeleteData(sysModelId, id);
        }

        /// <summary>
        /// 推荐
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">记录Id</param>
        /// <param name="isCommend">布尔值</param>
        public bool Commend(int sysModelId, int id, bool isCommend)
        {
            return dal.Commend(sysModelId, id, isCommend);
        }

        /// <summary>
        /// 置顶
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">记录Id</param>
        /// <param name="isStick">布尔值</param>
        public bool Stick(int sysModelId, int id, bool isStick)
        {
            return dal.Stick(sysModelId, id, isStick);
        }

        /// <summary>
        /// 审核生效
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="id">记录Id</param>
        /// <param name="isRecycle">true表示禁用</param>
        public bool Publish(int sysModelId, int id, bool isRecycle)
        {
            return dal.Publish(sysModelId, id, isRecycle);
        }
        #endregion

        #region 前台列表

        /// <summary>
        /// <model>文章列表</model>
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="topCount">取条数</param>
        /// <param name="andWhere">获取条件</param>
        public DataTable GetList(int sysModelId, int topCount, string andWhere)
        {
            return dal.GetList(sysModelId, topCount, andWhere);
        }

        /// <summary>
        /// <model>文章列表</model>
        /// <result>
        /// 注1:默认时间倒序
        /// 注2:orders默认-1,小于0的时候不设置此字段
        /// 注3:selected可以为空的字符串,表示要查询的字段名称列表
        /// 注4:sort可以为空的字符串,精确查询当前栏目，否则包括子栏目
        /// </result>
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="channelId">栏目Id</param>
        /// <param name="topCount">取条数</param>
        /// <param name="orders">排序字段</param>
        /// <param name="selected">查询字段</param>
        /// <param name="sort">条件字符串 order by 以后部份</param>
        /// <param name="isexact">精确查询当前栏目</param>
        public DataTable GetList(int sysModelId, int channelId, int topCount, int orders, string selected, string sort, bool isexact)
        {
            // Commas are turned into underscores before the check, so a comma-separated column
            // list is tested as one token by Utils.IsSafeSqlString; a failing list stops the
            // method with an exception before any SQL is built.
            if (!Utils.IsSafeSqlString(selected.Replace(",", "_")))
            {
                throw (new Exception("条件:" + selected + "存在危险字符串！"));
            }
            // A non-empty sort must pass IsOrderByList; an empty sort skips the check and later
            // falls back to ordering by id descending.
            if (sort != "" && !IsOrderByList(sort))
            {
                throw (new Exception("条件:" + sort + "存在危险字符串！"));
            }
            string andWhere = "";
            string spWhere = "";
            //特殊属性查询
            if (selected != "")
            {
                // Each listed column becomes an "equals 1" flag condition, and blank items from
                // stray commas are skipped. For selected "commend, stick" this adds " and
                // commend=1 and stick=1".
                string[] tmpstr = selected.Split(',');
                foreach (string s in tmpstr)
                {
                    string opt = s.Trim();
                    if (opt != "")
                    {
                        spWhere += " and " + opt + "=1";
                    }
                }
            }
            //置顶等级
            if (orders >= 0)
            {
                // A negative orders value, such as the default -1, leaves the orders column
                // unfiltered; 0 and above filter on that exact level.
                spWhere += " and orders=" + orders;
            }
            //结合栏目
            if (channelId > 0)
            {
                if (isexact)
                {
                    andWhere = spWhere + " and channel_id=" + channelId;
                }
                else
                {
                    // Without isexact the query takes every channel whose no_list starts with this
                    // channel's no_list, through a sub-select on the channel table. If GetNoList
                    // returns an empty string, the method falls back to the single channel.
                    string nolist = QuareNor.Cms.BLL.Channel.dal.GetNoList(channelId);
                    if (nolist != "")
                    {
                        andWhere = spWhere + " and channel_id in(select id from " + QuareNor.Cms.BLL.Channel.GetTableName() + " where no_list like " + SqlHelper.FieldFilter(nolist + "%") + ")";
                    }
                    else
                    {
                        andWhere = spWhere + " and channel_id=" + channelId;
                    }
                }
            }
            else
            {
                // With no positive channel id, only the flag and level conditions remain.
                andWhere = spWhere;
            }
            //排序
            if (sort != "")
            {
                andWhere = andWhere + " order by " + sort;
            }
            else
            {
                // Worked example: selected "commend", orders 2, channel 5 with isexact and an
                // empty sort give " and commend=1 and orders=2 and channel_id=5 order by id desc".
                andWhere += " order by id desc";
            }
            //返回
            if (topCount > 0)
            {
                // Any topCount of zero or below is passed on as -1 instead of its own value.
                return dal.GetList(sysModelId, topCount, andWhere);
            }
            else
            {
                return dal.GetList(sysModelId, -1, andWhere);
            }
        }

        /// <summary>
        /// 判断排序串是否由字段名（可带asc/desc）以逗号分隔组成
        /// </summary>
        private static bool IsOrderByList(string sort)
        {
            // Every comma-separated term must match on its own, so a trailing comma leaves an
            // empty term that fails and rejects the whole list.
            foreach (string term in sort.Split(','))
            {
                // A term is a word or a bracketed word, optionally joined to more such parts by
                // dots, then optionally "()" and then asc or desc in any case. "orders desc,[id]
                // asc" and "newid()" pass; "id desc limit" fails.
                if (!Regex.IsMatch(term, @"^\s*(\[\w+\]|\w+)(\.(\[\w+\]|\w+))*(\(\))?(\s+(asc|desc))?\s*$", RegexOptions.IgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 分页列表

        /// <summary>
        /// 分页获取数据列表（默认显示完整记录）
        /// </summary>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="currPageCount">当前页</param>
        /// <param name="andwhere">附加条件，如（ and [channelId]=1）</param>
        /// <param name="orderBy">排序</param>
        /// <param name="recordCount">返回总记录数</param>
        public DataTable GetList(int sysModelId, int pageSize, int currPageCount, string andwhere, string orderBy, out int recordCount)
        {
            // The same andwhere drives both the count and the page query. The count is taken first
            // because dal.GetList receives it, so the returned recordCount matches the rows being
            // paged.
            recordCount = dal.GetCount(sysModelId, andwhere);
            return dal.GetList(sysModelId, pageSize, currPageCount, recordCount, "*", andwhere, orderBy);
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="pageSize">页尺寸</param>
        /// <param name="currPageCount">当前页</param>
        /// <param name="andWhere">附加条件，如（ and [channelId]=1）</param>
        /// <param name="orderBy">排序</param>
        /// <param name="authorColName">会员模型中作者的字段名称，为空时，比对会员姓名</param>
        /// <param name="recordCount">总记录数</param>
        public DataTable GetUDataList(int sysModelId, int pageSize, int currPageCount, string andWhere, string orderBy, string authorColName, out int recordCount)
        {
            return dal.GetUDataList(sysModelId, pageSize, currPageCount, andWhere, orderBy, authorColName, out recordCount);
        }

        #endregion

        #region 后台列表
        /// <summary>
        /// <model>文章列表</model>
        /// 注：分页用
        /// </summary>
        public DataTable GetList(int sysModelId, int channelId, int pageSize, int currPageCount, string keyword, bool isexact, string orderBy, string andExtWhere, out int recordCount)
        {
            // Conditions are added in order: channel, then keyword, then the caller's extra text.
            // All are " and ..." fragments with no order by, because ordering is passed separately
            // as orderBy.
            StringBuilder andWhere = new StringBuilder();
            if (channelId > 0)
            {
                if (isexact == true)
                {
                    andWhere.Append(" and channel_id=" + channelId);
                }
                else
                {
                    // The non-exact branch uses the same no_list prefix sub-select as the
                    // front-end list, with the same fallback to one channel when no_list is empty.
                    string nolist = QuareNor.Cms.BLL.Channel.dal.GetNoList(channelId);
                    if (nolist != "")
                    {
                        andWhere.Append(" and channel_id in(select id from " + QuareNor.Cms.BLL.Channel.GetTableName() + " where no_list like " + SqlHelper.FieldFilter(nolist + "%") + ")");
                    }
                    else
                    {
                        andWhere.Append(" and channel_id=" + channelId);
                    }
                }
            }
            if (keyword != "")
            {
                // A numeric keyword is treated as a record id and is never searched in titles.
                // Otherwise isexact chooses an exact title match or a prefix match on keyword plus
                // "%"; keyword "42" gives " and [id]=42".
                if (QuareNor.Common.Utils.IsNumeric(keyword))
                {
                    andWhere.Append(" and [id]=" + keyword);
                }
                else if (isexact == true)
                {
                    andWhere.Append(" and [title]=" + SqlHelper.FieldFilter(keyword));
                }
                else
                {
                    andWhere.Append(" and [title] like " + SqlHelper.FieldFilter(keyword + "%"));
                }
            }
            // andExtWhere is appended as given after the other conditions, so it must itself begin
            // with " and " to join them.
            andWhere.Append(andExtWhere);
            return dal.GetCDataList(sysModelId, pageSize, currPageCount, andWhere.ToString(), orderBy, out recordCount);
        }
        #endregion

        #region 生成网页时获取文章

        /// <summary>
        /// 获取生成页时文章列表
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="channelId">栏目Id</param>
        /// <param name="startId">开始Id</param>
        /// <param name="endId">结束Id</param>
        public DataTable GetCreateList(int sysModelId, int channelId, int startId, int endId)
        {
            StringBuilder andWhere = new StringBuilder();
            if (channelId > 0)
            {
                andWhere.Append(" and channel_id=" + channelId);
            }
            // Equal ids select one record when they are positive. A pair of equal non-positive ids
            // adds no id filter, so the whole channel is returned, or the whole table when
            // channelId is 0.
            if (startId == endId)
            {
                if (startId > 0)
                {
                    andWhere.Append(" and [id]=" + startId.ToString());
                }
            }
            else
            {
                // Different ids form an inclusive range, so 10 and 20 give ids 10 through 20; if
                // startId is greater than endId, no row can match.
                andWhere.Append(" and [id]>=" + startId + " and [id]<=" + endId);
            }

            // Rows come back grouped by channel, whichever id filter was applied.
            andWhere.Append(" order by channel_id asc");
            return dal.GetCreateList(sysModelId, andWhere.ToString());
        }

        /// <summary>
        /// 按指定栏目获取文章列表
        /// </summary>
        /// <param name="sysModelId">模型Id</param>
        /// <param name="channelId">频道Id</param>
        public DataTable GetCreateList(int sysModelId, int channelId)
        {
            StringBuilder andWhere = new StringBuilder();
            if (channelId > 0)
            {
                // Unlike the range overload this adds no order by clause, and a channelId of 0 or
                // below returns every record of the model.
                andWhere.Append(" and channel_id=" + channelId);
            }
            return dal.GetCreateList(sysModelId, andWhere.ToString());
        }
        #endregion
    }
}
