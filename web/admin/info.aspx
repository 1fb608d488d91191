<%@ Page Language="C#" AutoEventWireup="true" Inherits="QuareNor.Cms.Web.Admin.Pre_Info" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>帮助信息</title>
</head>
<body>
    <form id="form1" runat="server">
        <table border="1">
            <tr><td>操作系统</td><td><%= ServerOS %></td><td>服务器名</td><td><%= MachineName %> (<%= ServerName %>)</td></tr>
            <tr><td>CPU</td><td><%= CpuSum %> × <%= CpuType %></td><td>.NET</td><td><%= ServerNet %></td></tr>
            <tr><td>应用程序路径</td><td><%= ServerPath %></td><td>时区</td><td><%= ServerArea %></td></tr>
            <tr><td>脚本超时</td><td><%= ServerTimeOut %></td><td>开机时长(小时)</td><td><%= ServerStart %></td></tr>
            <tr><td>进程启动时间</td><td><%= PrStart %></td><td>进程内存/CPU(秒)</td><td><%= AspNetN %> / <%= AspNetCpu %></td></tr>
            <tr><td>Session/Application/Cache</td><td><%= ServerSessions %> / <%= ServerApp %> / <%= ServerCache %></td><td>程序内存</td><td><%= ServerAppN %></td></tr>
            <tr><td>FSO</td><td><%= ServerFso %></td><td>Session超时(分钟)</td><td><%= SessionTime %></td></tr>
            <tr><td>内存使用率</td><td><%= MemoryLoad %></td><td>物理内存(总/可用)</td><td><%= TotalPhys %> / <%= AvailPhys %></td></tr>
            <tr><td>页面文件(总/可用)</td><td><%= TotalPageFile %> / <%= AvailPageFile %></td><td>虚拟内存</td><td><%= TotalVirtual %></td></tr>
            <tr><td>在线人数</td><td><%= UsersTxt %></td><td>版本</td><td><%= VersionTxt %> (<%= RunTime %>毫秒)</td></tr>
        </table>
        <table><asp:Literal ID="litTablePros" runat="server" /></table>
    </form>
</body>
</html>
