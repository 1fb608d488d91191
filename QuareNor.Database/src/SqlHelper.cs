/*
 * Builds SQL text for paging, top-N and counting by wrapping the caller's query as a derived table
 * named t, and escapes single quotes for literals. GetPagingString nests top queries using the
 * given sort order and its reverse. It therefore needs a total record count from the caller, such
 * as one from the query that GetCountString builds.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Collections.Generic;


namespace QuareNor.Database
{
	/// <summary>
	/// 数据库操作实用类
	/// </summary>
	public class SqlHelper
	{
		
		#region 公用方法

		/// <summary>
		/// 替换T-SQL中字符串中单个的单引号为两个单引号
		/// </summary>
		/// <param name="strSql">输入的字符串</param>
		/// <returns>返回的字符串中单个的半角单引号被替换成两个单引号</returns>
		public static string Filter(string strSql)
		{
			// Null, empty and whitespace-only input all give an empty string. Otherwise only
			// quotes change, so a'b becomes a''b and surrounding spaces are kept.
			if (strSql == null || strSql.Trim() == "")
				return "";
			return strSql.Replace("'", "''"); //存储过程或动态Sql语句
		}

		#endregion

		#region 动态生成SQL语句的方法

		/// <summary>
		/// 返回数据库用的分页Sql语句
		/// </summary>
		/// <param name="pageSize">每页记录数</param>
		/// <param name="currPageCount">当前页数</param>
		/// <param name="recordCount">总记录数</param>
		/// <param name="strSql">要执行的Sql语句</param>
		/// <param name="orderFields">
		/// 排序字段，
		/// 多字段排序时使用"," 逗号分隔，
		/// 用风格采用：[排序字段1 asc], [排序字段2 desc] asc/desc 表示倒序和升序
		/// </param>
		/// <returns>构建好用于执行分页语句的 T-Sql 语句</returns>
		public static string GetPagingString(
			int pageSize,
			int currPageCount,
			int recordCount,
			string strSql,
			string orderFields
		)
		{
			// A null query or a blank sort list throws before any SQL is built.
			if (strSql == null || orderFields == null || orderFields.Trim() == "")
				throw new Exception("排序字段不能为空！");

			string sOrderFields = orderFields;
			string[] sorts = sOrderFields.Split(',');
			//正向排序时使用
			StringBuilder sbOrderFields = new StringBuilder();
			//反排序时使用
			StringBuilder sbStepOrderFields = new StringBuilder();
			// Each trimmed item goes into the forward order unchanged, and the reverse order flips
			// its direction: "id desc, name" reverses to "id asc, name desc". An item with a space
			// but no " desc", such as "id asc", becomes desc.
			for (int i = 0; i < sorts.Length; i++)
			{
				sorts[i] = sorts[i].Trim();
				if (i > 0)
				{
					sbOrderFields.Append(", ");
					sbStepOrderFields.Append(", ");
				}
				sbOrderFields.Append(sorts[i]);
				int j = sorts[i].IndexOf(" "); //自段后排序标示 (形如：[sID desc])
				if (j > 0)
				{
					bool IsDesc = sorts[i].IndexOf(" desc", StringComparison.OrdinalIgnoreCase) > -1 ? true : false;
					sbStepOrderFields.AppendFormat("{0} {1}", sorts[i].Remove(j), IsDesc ? "asc" : "desc");
				}
				else
				{
					//没有直接标示排序方向，默认为 "asc" 正向
					sbStepOrderFields.AppendFormat("{0} desc", sorts[i]);
				}
			}

			// A page size of 0 puts all rows on one page. pageCount is a ceiling division, so 95
			// rows at 10 per page give (95+9)/10 = 10 pages. The requested page is then clamped to
			// that range.
			pageSize = pageSize == 0 ? Math.Max(recordCount, 1) : pageSize;
			int pageCount = ((recordCount + pageSize) - 1) / pageSize;
			if (currPageCount < 1)
				currPageCount = 1;
			else if (currPageCount > pageCount)
				currPageCount = pageCount;

			// With 95 rows at 10 per page, page 1 is the top 10 in forward order. Page 10 takes
			// 95-90 = 5 rows in reverse order and sorts them forward again.
			StringBuilder pageString = new StringBuilder();
			//第一页
			if (currPageCount == 1)
			{
				pageString.AppendFormat(" select top {0} * ", pageSize);
				pageString.AppendFormat(" from ({0}) as t ", strSql);
				pageString.AppendFormat(" order by {0} ", sbOrderFields.ToString());
			}
			//最后一页
			else if (currPageCount == pageCount)
			{
				pageString.Append(" select * from ");
				pageString.Append(" ( ");
				pageString.AppendFormat(" select top {0} * ", recordCount - pageSize * (currPageCount - 1));
				pageString.AppendFormat(" from ({0}) as t ", strSql);
				pageString.AppendFormat(" order by {0} ", sbStepOrderFields.ToString());
				pageString.Append(" ) as t ");
				pageString.AppendFormat(" order by {0} ", sbOrderFields.ToString());
			}
			//前半部分
			else if (currPageCount <= (pageCount / 2) + (pageCount % 2) + 1)
			{
				// The front half runs up to pageCount/2 + pageCount%2 + 1, which is 6 for 10
				// pages. Page 3 takes the first 30 rows, keeps the last 10 of them through the
				// reverse order, then sorts forward, giving rows 21 to 30.
				pageString.Append(" select * from ");
				pageString.Append(" ( ");
				pageString.AppendFormat(" select top {0} * from ", pageSize);
				pageString.Append(" ( ");
				pageString.AppendFormat(" select top {0} * ", pageSize * currPageCount);
				pageString.AppendFormat(" from ({0}) as t ", strSql);
				pageString.AppendFormat(" order by {0} ", sbOrderFields.ToString());
				pageString.Append(" ) as t ");
				pageString.AppendFormat(" order by {0} ", sbStepOrderFields.ToString());
				pageString.Append(" ) as t ");
				pageString.AppendFormat(" order by {0} ", sbOrderFields.ToString());
			}
			//后半部分
			else
			{
				// Later pages count from the end. Page 8 takes the last 95-70 = 25 rows in reverse
				// order, then the first 10 of those in forward order, giving rows 71 to 80.
				pageString.AppendFormat(" select top {0} * from ", pageSize);
				pageString.Append(" ( ");
				pageString.AppendFormat(" select top {0} * ", recordCount - pageSize * (currPageCount - 1));
				pageString.AppendFormat(" from ({0}) as t ", strSql);
				pageString.AppendFormat(" order by {0} ", sbStepOrderFields.ToString());
				pageString.Append(" ) as t ");
				pageString.AppendFormat(" order by {0} ", sbOrderFields.ToString());
			}

			return pageString.ToString();
		}


		/// <summary>
		/// 返回数据库用的获取前N行数据Sql语句
		/// </summary>
		public static string GetTopString(int topCount, string strSql)
		{
			// topCount and strSql are inserted into the text as given.
			return string.Format(" select top {0} * from ({1}) as t ", topCount, strSql);
		}

		/// <summary>
		/// 取一个查询语句的全部记录数
		/// </summary>
		public static string GetCountString(string strSql)
		{
			// The count comes back in a single column named tcount.
			return string.Format(" select count(1) as tcount from ({0}) as t ", strSql);
		}

		#endregion
	}
}
