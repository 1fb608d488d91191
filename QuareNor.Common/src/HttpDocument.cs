/*
 * Sends a DataTable to the current HTTP response as a file download, either as tab-separated text
 * with a header row of column captions or as the table's XML. Both methods set GB2312 encoding and
 * an attachment header, write the content, then end the response.
 */
using System.Data;
using System.Web;
using System.Xml.Serialization;

namespace QuareNor.Common
{
	/// <summary>
	/// HttpDocument 报表操作类
	/// </summary>
	public class HttpDocument
	{
		#region "Methods"

		/// <summary>
		/// Excel导出
		/// </summary>
		public static void ExcelExport(DataTable dataTable,string fileName)
		{
			HttpResponse httpResponse = HttpContext.Current.Response;
			httpResponse.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
			httpResponse.AppendHeader("Content-Disposition","attachment;filename="+fileName);
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

			int i=0;
			DataRow[] drCurrentRows = dataTable.Select("");
			for(i=0; i<dataTable.Columns.Count; i++)
			{
				// The last column ends the line with a newline and the others with a tab, so
				// columns A, B, C give "A\tB\tC\n".
				if(i==dataTable.Columns.Count-1)
				{
					strBuilder.Append(dataTable.Columns[i].Caption.ToString() + "\n");
				}
				else
				{
					strBuilder.Append(dataTable.Columns[i].Caption.ToString() + "\t");
				}
			}
			httpResponse.Write(strBuilder.ToString());
			foreach(DataRow drCurRow in drCurrentRows)
			{
				// A new builder for each row means each Write sends only that row's line.
				strBuilder = new System.Text.StringBuilder();
				for(i=0; i<dataTable.Columns.Count; i++)
				{
					if(i==dataTable.Columns.Count-1)
					{
						strBuilder.Append(drCurRow[i].ToString() + "\n");
					}
					else
					{
						strBuilder.Append(drCurRow[i].ToString() + "\t");
					}
				}
				httpResponse.Write(strBuilder.ToString());
			}
			// Ending the response stops the request, so nothing written afterwards reaches the
			// download.
			httpResponse.End();
		}

		/// <summary>
		/// Xml导出
		/// </summary>
		public static void XmlExport(DataTable dataTable,string fileName)
		{
			HttpResponse httpResponse = HttpContext.Current.Response;
			httpResponse.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
			httpResponse.AppendHeader("Content-Disposition","attachment;filename="+fileName);
			// Writes only this table, whether or not it belongs to a DataSet (one in no DataSet
			// needs a TableName).
			System.IO.StringWriter stringWriter = new System.IO.StringWriter();
			dataTable.WriteXml(stringWriter);
			httpResponse.Write(stringWriter.ToString());
			httpResponse.End();
		}

		#endregion "Methods"
	}
}
