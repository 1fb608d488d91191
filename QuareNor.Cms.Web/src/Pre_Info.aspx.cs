/*
 * Admin home page that reports server and process figures together with the database table layout.
 * Page_Load checks permission and, when an administrator is present, DataLoad fills the protected
 * string fields that the page markup shows. The values come from Environment, server variables,
 * the current process, session and application state, and a Win32 memory query. Small helpers turn
 * process queries into text and fall back to a fixed text when a query fails, dFileSize formats
 * byte counts, and the table list is written as ready-made HTML rows into litTablePros.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin
{
	public class Pre_Info : AdminPager
	{
		#region DLL
        [DllImport("kernel32")]
        public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);
        public struct MEMORY_INFO
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public uint dwTotalPhys;
            public uint dwAvailPhys;
            public uint dwTotalPageFile;
            public uint dwAvailPageFile;
            public uint dwTotalVirtual;
            public uint dwAvailVirtual;
        };
        [DllImport("kernel32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORY_INFO_EX meminfo);
        /// <summary>
        /// Sequential layout keeps the fields in the order GlobalMemoryStatusEx fills them through
        /// the ref parameter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORY_INFO_EX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        };
        #endregion

        #region 页面变量定义
        protected string MemberName;
        protected string AdminLevel;
        protected string MemoryLoad;
        protected string TotalPhys;
        protected string AvailPhys;
        protected string TotalPageFile;
        protected string AvailPageFile;
        protected string TotalVirtual;

        protected string ServerOS;
        protected string CpuSum;
        protected string CpuType;
        protected string MachineName;
        protected string ServerName;
        protected string ServerPath;
        protected string ServerNet;
        protected string ServerArea;
        protected string ServerTimeOut;
        protected string ServerStart;
        protected string UsersTxt;
        protected string PrStart;
        protected string AspNetN;
        protected string AspNetCpu;
        protected string ServerSessions;
        protected string ServerApp;
        protected string ServerCache;
        protected string ServerAppN;
        protected string ServerFso;
        protected string RunTime;
        protected string SessionTime;
        protected string VersionTxt;
        #endregion

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Literal litTablePros;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (adminer != null)
            {
                DataLoad();
            }
        }

        private void DataLoad()
        {
            // nl marks the start, so RunTime covers the work up to the memory query but not the
            // table listing that follows it.
            DateTime nl = DateTime.Now;
            MemberName = "";

            ServerOS = Environment.OSVersion.ToString();
            CpuSum = Environment.GetEnvironmentVariable("NUMBER_OF_PROCESSORS");
            CpuType = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            MachineName = Server.MachineName; //执行当前代码的主机名    
            ServerName = Request.ServerVariables["SERVER_NAME"];
            ServerPath = Request.ServerVariables["APPL_PHYSICAL_PATH"];//应用程序路径
            ServerNet = ".NET CLR " + Environment.Version.ToString();
            // The offset is the gap between local time and UTC in hours. A positive offset gets a
            // "+" in front of it, and a negative one keeps its own minus sign.
            ServerArea = (DateTime.Now - DateTime.UtcNow).TotalHours > 0 ? "+" + (DateTime.Now - DateTime.UtcNow).TotalHours.ToString() : (DateTime.Now - DateTime.UtcNow).TotalHours.ToString();//获取本地时间与格林威治时间差时差
            ServerTimeOut = Server.ScriptTimeout.ToString();
            // Environment.TickCount counts milliseconds since the system started, so dividing by
            // 3,600,000 gives hours: 9,000,000 ms is shown as "2.50".
            ServerStart = (Environment.TickCount / 3600000.0).ToString("N2");
            PrStart = GetPrStart();
            AspNetN = GetAspNetN();
            AspNetCpu = GetAspNetCpu();
            ServerSessions = Session.Contents.Count.ToString();
            ServerApp = Application.Contents.Count.ToString();
            ServerCache = Cache.Count.ToString();
            ServerAppN = GetServerAppN();
            ServerFso = Check("Scripting.FileSystemObject");
            ServerTimeOut = Server.ScriptTimeout.ToString() + "毫秒";
            SessionTime = HttpContext.Current.Session.Timeout.ToString();

            //内存查询
            MEMORY_INFO_EX Memory = new MEMORY_INFO_EX();
            // GlobalMemoryStatusEx reads dwLength to learn the size of the structure, so it must
            // be set before the call. If the call fails, the fields keep their zero values.
            Memory.dwLength = (uint)Marshal.SizeOf(typeof(MEMORY_INFO_EX));
            GlobalMemoryStatusEx(ref Memory);
            MemoryLoad = Memory.dwMemoryLoad + " %";
            // The ulong byte counts widen to double for dFileSize, so 8,589,934,592 bytes is shown
            // as "8192 MB".
            TotalPhys = dFileSize(Memory.ullTotalPhys);
            AvailPhys = dFileSize(Memory.ullAvailPhys);
            TotalPageFile = dFileSize(Memory.ullTotalPageFile);
            AvailPageFile = dFileSize(Memory.ullAvailPageFile);
            TotalVirtual = dFileSize(Memory.ullTotalVirtual);
            VersionTxt = "4.6";
            // The total is online users plus fake users: 5 online and 3 fake gives 8 in total,
            // with 3 virtual and 5 actual.
            this.UsersTxt = "共" + (IUser.onlineCount + IUser.fakeCount) + "人&nbsp;&nbsp;虚拟" + IUser.fakeCount + "人&nbsp;&nbsp;实际" + IUser.onlineCount + "人(有" + IUser.onlineUserCount + "人会员)";
            // Every value here is recomputed on each request, so nothing needs to be carried in
            // view state.
            this.EnableViewState = false;
            DateTime nl2 = DateTime.Now;
            RunTime = (nl2 - nl).TotalMilliseconds.ToString();
            //--------------------------------------表情况
            StringBuilder sb = new StringBuilder();
            // Each dictionary key becomes the left cell of one row. Its string array is joined in
            // the right cell with full-width spaces around each entry and commas between them, and
            // Trim(',') removes the trailing comma.
            Dictionary<string, string[]> dict = TableHelper.GetShemaTables();
            foreach (KeyValuePair<string, string[]> item in dict)
            {
                sb.Append("<tr class=\"tr_southidc\"><td align=\"right\" width=\"150px;\">");
                sb.Append(item.Key);
                sb.Append("</td><td style=\"word-break:break-all;\">");
                StringBuilder temp = new StringBuilder();
                foreach (string temp2 in item.Value)
                    temp.Append("　" + temp2 + "　,");
                sb.Append(temp.ToString().Trim(','));
                sb.Append("<br /><hr style='width:100%; height:1px; background-color:#ffaa25;' /></td>");
                sb.Append("</tr>");
            }
            dict.Clear();
            dict = null;
            GC.Collect();
            litTablePros.Text = sb.ToString();
        }

		#region 获得当前应用程序占用内存数量
		/// <summary>
		/// 获得当前应用程序占用内存数量
		/// </summary>
		private string GetServerAppN()
		{
			// GC.GetTotalMemory(false) returns the managed heap size in bytes without forcing a
			// collection. Dividing by 1,048,576 and formatting with N2 turns 52,428,800 into
			// "50.00M", and any exception yields the fallback text instead.
			string strTest;
            try
            {
                strTest = (GC.GetTotalMemory(false) / (1024.0 * 1024)).ToString("N2") + "M";
            }
            catch
            {
                strTest = "未知";
            }
			return strTest;
		}
		#endregion
		#region 获得当前Asp.Net占用内存数量
		/// <summary>
		/// 获得当前Asp.Net占用内存数量
		/// </summary>
		private string GetAspNetN()
		{
			string strTest;
            try
            {
                // WorkingSet64 is the physical memory in use by the whole worker process, not just
                // the managed heap counted in GetServerAppN.
                strTest = (System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / (1024.0 * 1024)).ToString("N2") + "M";
            }
            catch
            {
                strTest = "未知";
            }
			return strTest;

		}
		#endregion
		#region 获得当前Asp.Net占用CPU时间
		/// <summary>
		/// 获得当前Asp.Net占用CPU时间
		/// </summary>
		private string GetAspNetCpu()
		{
			string strTest;
            try
            {
                // This is the processor time used by all threads of the process, rounded to whole
                // seconds by N0.
                strTest = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime.TotalSeconds.ToString("N0");
            }
            catch
            {
                strTest = "未知";
            }
			return strTest;

		}
		#endregion
		#region 获得当前进程启动时间
		/// <summary>
		/// 获得当前进程启动时间
		/// </summary>
		private string GetPrStart()
		{
			string strTest;
            try
            {
                strTest = System.Diagnostics.Process.GetCurrentProcess().StartTime.ToString();
            }
            catch
            {
                strTest = "未知";
            }
			return strTest;
		}
		#endregion
		#region 检查组件
		/// <summary>
		/// 组件状态
		/// </summary>
		private string Check(string obj)
		{
			try
			{
				// Server.CreateObject creates a COM object from the ProgID. If creation succeeds,
				// the component counts as supported; any exception returns the unsupported text.
				object xTest =this.Server.CreateObject(obj);
				return "支持";
			}
			catch
			{
				return "不支持";
			}
		}
		#endregion
		/// <summary>
		/// Sizes under 1024 are shown as raw bytes, sizes under 1,048,576 as KB, and anything
		/// larger as MB, each rounded to two decimals. For example, 1536 gives "1.5 KB" and
		/// 3,145,728 gives "3 MB".
		/// </summary>
		private string dFileSize(double FileSize)
		{  
			if(FileSize < 1024)
				return FileSize + " B";
			else if(FileSize < 1024*1024)
			{
				return Math.Round(FileSize/1024,2) + " KB"; 
			}
			else
			{
				return Math.Round(FileSize/(1024*1024),2) + " MB"; 
			}
		}
	}
}
