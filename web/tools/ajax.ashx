<%@ WebHandler Language="C#" Class="QuareNor.Cms.Web.Tools.Ajax" %>
