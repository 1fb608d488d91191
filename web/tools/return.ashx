<%@ WebHandler Language="C#" Class="QuareNor.Cms.Web.Tools.Pre_Return" %>
