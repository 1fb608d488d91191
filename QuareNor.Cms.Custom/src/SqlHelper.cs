/*
 * Builds SQL text by string concatenation: quoting values, wrapping a query for paging, counting
 * and top-N, and joining it to another table. GetPagingString pages with nested TOP queries and
 * reversed ORDER BY clauses instead of row numbers. It picks a first-page, last-page, front-half
 * or back-half shape depending on where the page lies. The Join overload with a count asks
 * SiteConfig.IsMysql whether to emit TOP or LIMIT; GetPagingString and GetTopString always emit
 * TOP.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Utils = QuareNor.Common.Utils;
namespace QuareNor.Cms.Custom
{
    public class SqlHelper
    {
        /// <summary>
        /// Sql字段过滤(防止字段为空或字符串为空时拼凑后的SQL字段不完整所报的错)
        /// </summary>
        /// <param name="strField">过滤字段名</param>
        /// <returns>过滤后的字符串</returns>
        public static string FieldFilter(string strField)
        {
            // Doubles each single quote and wraps the result in quotes, so O'Neil becomes
            // 'O''Neil'; null or whitespace-only input becomes ''.
            if (null != strField && "" != strField.Trim())
            {
                return "'" + strField.Replace("'", "''") + "'";
            }
            else
            {
                return "''";
            }
        }

        /// <summary>
        /// 字符串Sql过滤
        /// </summary>
        /// <param name="str">待过滤的字符串</param>
        /// <returns>检查后的字符串</returns>
        public static string StrFilter(string str)
        {
            // Unlike FieldFilter, no surrounding quotes are added, and whitespace-only input
            // returns an empty string.
            if (str == null || str.Trim() == "")
            {
                return "";
            }
            return str.Replace("'", "''");
        }

        /// <summary>
        /// 得到内部分页的SQL语句
        /// </summary>
        /// <param name="pageSize">页码大小</param>
        /// <param name="currPageCount">当前页数</param>
        /// <param name="recordCount">总数量</param>
        /// <param name="strSql">数据集的全部字符串</param>
        /// <param name="orderFields">分页的排序字段,不用加order by，多个列排序时用逗号进行分隔</param>
        /// <returns>返回分页的字符串</returns>
        /// <remarks>此方法已实测，支持联合主键的表或视图，且当key列不为数值时在指向尾页(后半页)或自动定位的页码时偏移量会依据key列有差异</remarks>
        /// <example>
        /// 如下例子中，假如recordCount=20,pageSize=10，而currPageCount=3；则当key为Int或Long型时偏移量为((3-1)*10)=20；则拼接的SQL偏移量为21=20+1。
        /// 如下例子中，假如recordCount=20,pageSize=10，而currPageCount=3；则当key为String型时偏移量为(20-10)=10；则拼接的SQL偏移量为11=10+1。
        ///  GetPagingString(pageSize,currPageCount,recordCount,strSql,orderFields);
        ///  string sql = @"select b.id,b.type,a.username from tuser a inner join tgoods b on a.id=b.id ";
        ///  string orderBy="type,username desc";
        /// </example>
        public static string GetPagingString(int pageSize, int currPageCount, int recordCount, string strSql, string orderFields)
        {
            // Throws when strSql is null or orderFields is blank; a null orderFields fails on Trim
            // instead.
            if (strSql == null || orderFields.Trim() == "")
            {
                throw new Exception("排序字段不能为空！");
            }
            //把逗号进行分隔
            string[] splitValue = orderFields.Split(new char[] { ',' });
            // sbValue1 keeps the order as given and sbValue2 builds its exact reverse, which the
            // nested queries use to take rows from the other end.
            StringBuilder sbValue1 = new StringBuilder();
            StringBuilder sbValue2 = new StringBuilder();

            for (int i = 0; i < splitValue.Length; i++)
            {
                splitValue[i] = splitValue[i].Trim();
                if (i != 0)
                {
                    sbValue1.Append(", ");
                    sbValue2.Append(", ");
                }
                sbValue1.Append(splitValue[i]);
                //判断是否存在 排序类型
                int spaceIndex = splitValue[i].IndexOf(" ");
                // Reversal example: "type,username desc" gives sbValue1 "type, username desc" and
                // sbValue2 "type desc, username asc". A column without a direction counts as
                // ascending and is flipped to desc.
                if (spaceIndex > 0)
                {
                    //存在 排序类型
                    bool sortType = splitValue[i].IndexOf(" desc", StringComparison.OrdinalIgnoreCase) == -1 ? false : true;
                    // Any column containing " desc" becomes asc; every other column with a space,
                    // including an explicit asc, becomes desc, keeping only the text before the
                    // first space.
                    sbValue2.AppendFormat("{0} {1}", splitValue[i].Remove(spaceIndex), sortType ? "asc" : "desc");
                }
                else
                {
                    //不存在
                    sbValue2.AppendFormat("{0} desc", splitValue[i]);
                }
            }
            // A page size of 0 means a single page holding every record (at least 1, so the
            // division below never divides by 0 when recordCount is also 0).
            pageSize = pageSize == 0 ? Math.Max(recordCount, 1) : pageSize;

            //页数
            int pageCount = (recordCount + pageSize - 1) / pageSize;

            // With recordCount 0, pageCount is 0, so a requested page above 0 clamps to 0 and
            // falls into the last-page shape, while page 1 or less stays 1.
            if (currPageCount < 1)
                currPageCount = 1;
            else if (currPageCount > pageCount)
                currPageCount = pageCount;

            StringBuilder sb = new StringBuilder();

            //小于1页的情况
            if (currPageCount == 1)
            {
                // Page 1 needs only one TOP in the given order.
                sb.AppendFormat(" select top {0} * ", pageSize);
                sb.AppendFormat(" from ({0}) as t ", strSql);
                sb.AppendFormat(" order by {0} ", sbValue1.ToString());
                return sb.ToString();
            }

            //正好最后1页的情况
            if (currPageCount == pageCount)
            {
                // Last page: take the remaining rows from the reversed order, then sort them back.
                // With 95 records, 10 per page and page 10, the inner TOP is 95-90 = 5, giving
                // rows 91 to 95.
                sb.Append(" select * from ");
                sb.Append(" ( ");
                sb.AppendFormat(" select top {0} * ", recordCount - pageSize * (currPageCount - 1));
                sb.AppendFormat(" from ({0}) as t ", strSql);
                sb.AppendFormat(" order by {0} ", sbValue2.ToString());
                sb.Append(" ) as t ");
                sb.AppendFormat(" order by {0} ", sbValue1.ToString());
                return sb.ToString();
            }

            //前半部分的情况
            if (currPageCount <= pageCount / 2 + pageCount % 2 + 1)
            {
                // Front half: take the first pageSize*page rows, then the last pageSize of those
                // via the reversed order, then re-sort. With 10 pages the threshold is 10/2+0+1 =
                // 6, so pages 2 to 6 come here; page 3 takes TOP 30, then TOP 10 reversed, giving
                // rows 21 to 30.
                sb.Append(" select * from ");
                sb.Append(" ( ");
                sb.AppendFormat(" select top {0} * from ", pageSize);
                sb.Append(" ( ");
                sb.AppendFormat(" select top {0} * ", (pageSize * currPageCount));
                sb.AppendFormat(" from ({0}) as t ", strSql);
                sb.AppendFormat(" order by {0} ", sbValue1.ToString());
                sb.Append(" ) as t ");
                sb.AppendFormat(" order by {0} ", sbValue2.ToString());
                sb.Append(" ) as t ");
                sb.AppendFormat(" order by {0} ", sbValue1.ToString());
                return sb.ToString();
            }

            //后半部分的情况
            if (currPageCount > pageCount / 2 + pageCount % 2 + 1)
            {
                // Reached for pages above the threshold other than the last, for example pages 7
                // to 9 when there are 10 pages.
                sb.AppendFormat(" select top {0} * from ", pageSize);
                sb.Append(" ( ");
                // For the back half, the query counts from the end instead. With 95 records, 10
                // per page and page 8, the inner count is 95-70 = 25 (rows 71 to 95). Without a
                // unique order, rows can shift between pages.
                sb.AppendFormat(" select top {0} * ", recordCount - pageSize * (currPageCount - 1));
                sb.AppendFormat(" from ({0}) as t ", strSql);
                sb.AppendFormat(" order by {0} ", sbValue2.ToString());
                sb.Append(" ) as t ");
                sb.AppendFormat(" order by {0} ", sbValue1.ToString());
                return sb.ToString();
            }
            return sb.ToString();
        }

        /// <summary>
        /// 如:获取与user表关联的inner join查询("type desc,add desc")
        /// </summary>
        /// <param name="strSql">待拼接的前列表查询语句</param>
        /// <param name="asTableName">待拼接的表(表名+AS新名)</param>
        /// <param name="colNames">待拼接的列名[别名.列名,别名.列名]</param>
        /// <param name="onJoinAndWhere">待拼接的JoinOn语句[inner join news.dbo.user as u on m.id=u.id where ..]</param>
        /// <returns>拼接后的sql</returns>
        public static string Join(string strSql, string asTableName, string colNames, string onJoinAndWhere)
        {
            // Any empty piece returns strSql unchanged; null is not treated as empty. The alias
            // text is appended directly after the closing parenthesis.
            if (asTableName == "" || colNames == "" || onJoinAndWhere == "")
            {
                return strSql;
            }
            else { return "select  " + colNames + " from(" + strSql + ")" + asTableName + " " + onJoinAndWhere; }
        }

        /// <summary>
        /// 拼接Join语句并取前几条
        /// </summary>
        /// <param name="topCount">指定的前几条</param>
        public static string Join(int topCount, string strSql, string asTableName, string colNames, string onJoinAndWhere)
        {
            if (asTableName == "" || colNames == "" || onJoinAndWhere == "")
            {
                return strSql;
            }
            // On MySQL the LIMIT lands after onJoinAndWhere, so any ORDER BY must be inside that
            // argument.
            return "select " + GetTopStartCondition(topCount) + " " + colNames + " from(" + strSql + ")" + asTableName + " " + onJoinAndWhere + GetTopEndCondition(topCount);
        }

        /// <summary>
        /// 获得将要拼接的OrderBy
        /// </summary>
        /// <param name="orderBy">排序字段</param>
        /// <param name="asTableName">外间表别名</param>
        /// <returns>拼接后的order by语句</returns>
        public static string GetJoinOrderBy(string orderBy, string asTableName)
        {
            // When asTableName contains a space after its first character, everything from that
            // space onward is kept as the prefix.
            int spaceIndex = asTableName.IndexOf(" ");
            if (spaceIndex > 0) { asTableName = asTableName.Substring(spaceIndex); }
            StringBuilder sb = new StringBuilder();
            string[] arrOrderBy = orderBy.Split(',');
            if (arrOrderBy.Length > 0)
            {
                bool not1stColumn = false;
                foreach (string column in arrOrderBy)
                {
                    if (not1stColumn) { sb.Append(","); }
                    else { not1stColumn = true; }
                    // Each column is prefixed with the alias: orderBy "type desc, add desc" with
                    // alias "m" gives " order by m.type desc,m.add desc".
                    sb.AppendFormat(asTableName + ".{0}", column.Trim());
                }
            }
            else { sb.AppendFormat(asTableName + ".{0}", orderBy); }
            return " order by " + sb.ToString();
        }

        /// <summary>
        /// 取前几条的开始条件（SqlServer/Access为top N，Mysql为空）
        /// </summary>
        public static string GetTopStartCondition(int topCount)
        {
            // MySQL gets an empty prefix here and its row limit from GetTopEndCondition instead.
            return SiteConfig.IsMysql ? "" : "top " + topCount;
        }

        /// <summary>
        /// 取前几条的结束条件（Mysql为limit N，其它为空）
        /// </summary>
        public static string GetTopEndCondition(int topCount)
        {
            return SiteConfig.IsMysql ? " limit " + topCount : "";
        }

        /// <summary>
        /// 取查询行的头几条
        /// </summary>
        /// <param name="topCount">指定的前几条</param>
        /// <param name="strSql">数据集的全部字符串</param>
        /// <returns>返回新的查询字符串</returns>
        public static string GetTopString(int topCount, string strSql)
        {
            return string.Format(" select top {0} * from ({1}) as t ", topCount, strSql);
        }

        /// <summary>
        /// 获得数据总数量的查询语句
        /// </summary>
        /// <param name="strSql">原数据集的全部字符串</param>
        /// <returns>返回查询总数量SQL详析的字符串</returns>
        public static string GetCountString(string strSql)
        {
            // The derived table gets alias t, as SQL Server requires for a subquery in FROM.
            return string.Format(" select count(1) as tcount from ({0}) as t ", strSql);
        }
    }


}
