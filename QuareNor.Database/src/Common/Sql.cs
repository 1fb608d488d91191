/*
 * Builds select top paging statements as strings that fetch one page of topCount rows, with
 * currPageCount counting pages from 0. The ascending and descending forms find the page by key: an
 * inner query takes the first topCount*currPageCount ids in order, max or min picks the boundary
 * id, and the outer query takes the next topCount rows past it. The JoinInfo overloads add joined
 * columns and tables to the outer query, and the last overload pages with not in under a
 * descending order built from a field list. andWhere must begin with " and", since it follows
 * "where 1=1" or a closing parenthesis.
 */
using System;
using System.Text;
using System.Data.SqlClient;
namespace QuareNor.Database.Common
{
    public class Sql
    {
        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName, string andWhere)
        {
            return (GetPagingString(topCount, currPageCount, tableName, idName, "*", andWhere));
        }
        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string andWhere)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string orderid = " order by " + idName + " asc";
            sbSql.Append("select top " + topCount + "  " + colNames + "  from " + tableName);
            // A page number below 1 yields the first page directly, with no subquery.
            if (currPageCount < 1)
            {

                sbSql.Append("  where 1=1 " + andWhere + orderid);
            }
            else
            {
                sbSql.Append(" where " + idName + " >(");
                sbSql.Append("select max(" + idName + ") from (");
                // Example: topCount 10 and currPageCount 2 give an inner "select top 20 id ...
                // order by id asc"; its max id ends the first 20 rows, so the outer query returns
                // rows 21 to 30. The filter appears inside and outside so both count the same
                // rows.
                sbSql.Append("select top " + (topCount * currPageCount) + " " + idName + " from " + tableName + " where 1=1 " + andWhere + orderid);
                sbSql.Append(") ast) " + andWhere + orderid);
            }
            return (sbSql.ToString());
        }

        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName,string colNames, JoinInfo joinValue)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string orderid = " order by a." + idName + " asc";
            // Join columns follow colNames, and the base table is aliased a with JoinTableString
            // appended right after it.
            sbSql.Append("select top " + topCount + "  "+colNames+","+joinValue.ColumnsString+"  from " + tableName+" as a "+joinValue.JoinTableString);
            if (currPageCount < 1)
            {

                sbSql.Append("  where 1=1 " + joinValue.AndWhereToJoinString() + orderid);
            }
            else
            {
                sbSql.Append(" where a." + idName + " >(");
                sbSql.Append("select max(" + idName + ") from (");
                // The inner query reads the bare table without alias a, so it takes
                // AndWhereToString and orders by the plain id, while the outer statement, which
                // uses a, takes AndWhereToJoinString.
                sbSql.Append("select top " + (topCount * currPageCount) + " " + idName + " from " + tableName + " where 1=1 " + joinValue.AndWhereToString() + " order by " + idName + " asc");
                sbSql.Append(") ast) " + joinValue.AndWhereToJoinString() + orderid);
            }
            return (sbSql.ToString());
        }

        public static string GetRePagingString(int topCount, int currPageCount, string tableName, string idName, string andWhere)
        {
            return (GetRePagingString(topCount, currPageCount, tableName, idName, "*", andWhere));
        }
        public static string GetRePagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string andWhere)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string orderid = " order by " + idName + " desc";
            sbSql.Append("select top " + topCount + "  " + colNames + "  from " + tableName);
            if (currPageCount < 1)
            {
                sbSql.Append("  where 1=1 " + andWhere + orderid);
            }
            else
            {
                // Descending mirror: with topCount 10 and currPageCount 1 the inner query takes
                // the 10 highest ids, min picks the lowest of those, and the outer query returns
                // the next 10 below it.
                sbSql.Append(" where " + idName + " <(");
                sbSql.Append("select min(" + idName + ") from (");
                sbSql.Append("select top " + (topCount * currPageCount) + " " + idName + " from " + tableName + " where 1=1 " + andWhere + orderid);
                sbSql.Append(") ast) " + andWhere + orderid);
            }
            return (sbSql.ToString());
        }

        public static string GetRePagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, JoinInfo joinValue)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            // orderid1 orders the inner query on the unaliased table; orderid orders the outer
            // query built on alias a.
            string orderid1 = " order by " + idName + " desc";
            string orderid = " order by a." + idName + " desc";
            sbSql.Append("select top " + topCount + "  " + colNames + "," + joinValue.ColumnsString + "  from " + tableName + " as a " + joinValue.JoinTableString);
            if (currPageCount < 1)
            {

                sbSql.Append("  where 1=1 " + joinValue.AndWhereToJoinString() + orderid);
            }
            else
            {
                sbSql.Append(" where a." + idName + " <(");
                sbSql.Append("select min(" + idName + ") from (");
                sbSql.Append("select top " + (topCount * currPageCount) + " " + idName + " from " + tableName + " where 1=1 " + joinValue.AndWhereToString() + orderid1);
                sbSql.Append(") ast) " + joinValue.AndWhereToJoinString() + orderid);
            }
            return (sbSql.ToString());
        }

        public static string GetPagingString(int topCount, int currPageCount, string tableName, string idName, string colNames, string orderNameList, string andWhere)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string orderid = "";
            if (orderNameList.Trim() != "")
            {
                // Each non-blank name gets " desc", so "sort, id" becomes " order by sort desc, id
                // desc"; a blank list adds no order by at all.
                foreach (string ord in orderNameList.Split(','))
                {
                    if (ord.Trim() != "")
                    {
                        if (orderid == "")
                        {
                            orderid = " order by " + ord + " desc";
                        }
                        else
                        {
                            orderid = orderid + "," + ord + " desc";
                        }
                    }
                }
            }

            if (currPageCount >= 1)
            {
                sbSql.Append("select top " + topCount + "  " + colNames + "  from " + tableName);
                // The outer query skips the ids of the first topCount*currPageCount rows under the
                // same filter and order, so the order need not follow id.
                sbSql.Append(" where " + idName + " not in (");
                sbSql.Append("select top " + (topCount * currPageCount) + " " + idName + " from " + tableName + " where 1=1 " + andWhere + orderid);
                sbSql.Append(") " + andWhere + orderid);
            }
            else
            {
                // The first page always selects *, whatever colNames holds.
                sbSql.Append("select top " + topCount + "  *  from " + tableName);
                sbSql.Append("  where 1=1 " + andWhere + orderid);
            }
            return (sbSql.ToString());
        }

        public static string Help()
        {
            return "mailto:support@mail.example";
        }
    }

}
