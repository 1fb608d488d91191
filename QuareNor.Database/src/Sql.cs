/*
 * Builds select top paging statements as strings for one page of topCount rows, with currPageCount
 * counting pages from 0, in the same scheme as QuareNor.Database.Common.Sql. Ascending and
 * descending forms bound the page by the max or min id of the first topCount*currPageCount rows.
 * The LeftJoinInfo overloads alias the base table as a and rewrite colNames and andWhere to refer
 * to it, and the last overload pages with not in and uses the order list exactly as given.
 * andWhere must begin with " and", since it follows "where 1=1" or a closing parenthesis.
 */
using System;
using System.Text;

namespace QuareNor.Database
{
    /// <summary>
    /// Sql操作语句
    /// </summary>
    public class Sql
    {

        #region 升序 获取SQL分页查询语句

        /// <summary>
        /// 升序  获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="andWhere">后面and str</param>
        /// <returns></returns>
        public static string GetPagingString(int topCount,int currPageCount,string tableName,string idName,string andWhere)
        {
            return GetPagingString(topCount, currPageCount, tableName, idName, "*", andWhere);
        }

        /// <summary>
        /// 升序 获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="colNames">查询的字段列表 如：id,name</param>
        /// <param name="andWhere">后面and str</param>
        /// <returns></returns>
        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string andWhere)
        {
            StringBuilder str = new StringBuilder();
            string str1 = " order by " + idName + " asc";
            str.Append("select top " + topCount.ToString() + "  " + colNames + "  from " + tableName);
            // A page number below 1 returns the first page at once, with no subquery;
            // currPageCount 0 and -3 give the same statement.
            if (currPageCount < 1)
            {
                str.Append("  where 1=1 " + andWhere + str1);
                return str.ToString();
            }

            str.Append(" where " + idName + " >(");

            str.Append("select max(" + idName + ") from (");

            // Example: topCount 20 and currPageCount 3 make the inner query take the first 60 ids
            // ascending; max gives the 60th, and the outer query returns rows 61 to 80. The outer
            // filter repeats andWhere so rows excluded inside are also excluded above the
            // boundary.
            str.Append("select top " + (topCount * currPageCount).ToString() + " " + idName + " from " + tableName + " where 1=1 " + andWhere + str1);
            str.Append(") ast) " + andWhere + str1);

            return str.ToString();
        }

        /// <summary>
        /// 升序 链接查询获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="colNames">查询的字段列表 如：id,name</param>
        /// <param name="andWhere">后面and str</param>
        /// <returns></returns>
        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string andWhere,LeftJoinInfo joinValue)
        {
            StringBuilder str = new StringBuilder();
            // The leading space lets a first "and" match, and each " and " becomes " and a.", so
            // "and id=1 and x>2" turns into " and a.id=1 and a.x>2"; uppercase "AND" and "or"
            // terms are left with bare column names.
            string andwhere = (" " + andWhere).Replace(" and ", " and a.");
            string str1 = " order by a." + idName + " asc";

            string joinsql = joinValue.ToJoinAndWhereString();

            // Each listed column gets the alias, so "id,name" becomes "a.id,a.name" and "*"
            // becomes "a.*"; the join columns follow after a comma.
            str.Append("select top " + topCount.ToString() + "  a." + colNames.Replace(",", ",a.") + "," + joinValue.ToJoinColumnsString() + "  from " + tableName + " as a " + joinValue.ToJoinTableString(""));
            if (currPageCount < 1)
            {
                str.Append("  where 1=1 " + andwhere + joinsql + str1);
                return str.ToString();
            }

            str.Append(" where a." + idName + " >(");

            str.Append("select max(" + idName + ") from (");

            // The inner query reads the table without alias a, so it uses the raw andWhere and
            // plain id instead of the rewritten forms used outside.
            str.Append("select top " + (topCount * currPageCount).ToString() + " " + idName + " from " + tableName + " where 1=1 " + andWhere + " order by " + idName + " asc");
            str.Append(") ast) " + andwhere + joinsql + str1);

            return str.ToString();
        }
        #endregion

        #region 降序 获取SQL分页查询语句

        /// <summary>
        /// 降序 获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="andWhere">后面and str</param>
        /// <returns></returns>
        public static string GetRePagingString(int topCount, int currPageCount, string tableName, string idName, string andWhere)
        {
            return GetRePagingString(topCount, currPageCount, tableName, idName, "*", andWhere);
        }


        /// <summary>
        /// 降序 获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="colNames">查询的字段列表 如：id,name</param>
        /// <param name="andWhere">后面and str</param>
        /// <returns></returns>
        public static string GetRePagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string andWhere)
        {
            StringBuilder str = new StringBuilder();
            string str1 = " order by " + idName + " desc";
            str.Append("select top " + topCount.ToString() + "  " + colNames + "  from " + tableName);
            if (currPageCount < 1)
            {
                str.Append("  where 1=1 " + andWhere + str1);
                return str.ToString();
            }

            str.Append(" where " + idName + " <(");

            str.Append("select min(" + idName + ") from (");

            // Example: topCount 10 and currPageCount 2 make the inner query take the 20 highest
            // ids; min gives the 20th highest, and the outer query returns the next 10 below it.
            str.Append("select top " + (topCount * currPageCount).ToString() + " " + idName + " from " + tableName + " where 1=1 " + andWhere + str1);
            str.Append(") ast) " + andWhere + str1);

            return str.ToString();

        }


        /// <summary>
        /// 降序 链接查询获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="colNames">查询的字段列表 如：id,name</param>
        /// <param name="andWhere">后面and str</param>
        /// <returns></returns>
        public static string GetRePagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string andWhere,LeftJoinInfo joinValue)
        {
            StringBuilder str = new StringBuilder();
            string str1 = " order by " + idName + " desc";
            // str1 orders the inner query on the unaliased table; str2 orders the outer query,
            // which refers to alias a.
            string str2 = " order by a."+idName + " desc";
            string andwhere = (" " + andWhere).Replace(" and ", " and a.");
            string joinsql = joinValue.ToJoinAndWhereString();

            str.Append("select top " + topCount.ToString() + "  a." + colNames.Replace(",", ",a.") + "," + joinValue.ToJoinColumnsString() + "  from " + tableName + " as a " + joinValue.ToJoinTableString(""));
            if (currPageCount < 1)
            {
                str.Append("  where 1=1 " + andwhere + joinsql + str2);
                return str.ToString();
            }

            str.Append(" where a." + idName + " <(");
            str.Append("select min(" + idName + ") from (");
            str.Append("select top " + (topCount * currPageCount).ToString() + " " + idName + " from " + tableName + " where 1=1 " + andWhere + str1);
            str.Append(") ast) " + andwhere + joinsql + str2);

            return str.ToString();

        }


        #endregion

        #region 原来的 获取SQL分页查询语句


        /// <summary>
        /// 获取SQL分页查询语句
        /// </summary>
        /// <param name="topCount">每页显示的条数</param>
        /// <param name="currPageCount">第几页</param>
        /// <param name="tableName">表名</param>
        /// <param name="idName">ID字段名</param>
        /// <param name="colNames">查询的字段列表 如：id,name</param>
        /// <param name="orderNameList">排序字段列表 用逗号分开 如:admindate desc,id</param>
        /// <param name="andWhere">And SQL</param>

        /// <returns></returns>
        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string orderNameList, string andWhere)
        {
            StringBuilder str = new StringBuilder();
            string str1 = "";
            // The order list is inserted as given, so each field's direction comes from the
            // caller; a blank list leaves the statement without order by.
            if (orderNameList.Trim() != "")
            {
                str1 = " order by " + orderNameList;
            }
            if (currPageCount < 1)
            {
                // The first page selects * whatever colNames holds.
                str.Append("select top " + topCount.ToString() + "  *  from " + tableName);
                str.Append("  where 1=1 " + andWhere + str1);
                return str.ToString();
            }
            str.Append("select top " + topCount.ToString() + "  " + colNames + "  from " + tableName);
            // not in skips the ids of the first topCount*currPageCount rows under the same filter
            // and order, so the order need not follow id.
            str.Append(" where " + idName + " not in (");
            str.Append("select top " + (topCount * currPageCount).ToString() + " " + idName + " from " + tableName + " where 1=1 " + andWhere + str1);
            str.Append(") " + andWhere + str1);

            return str.ToString();

        }


        #endregion
    }
}
