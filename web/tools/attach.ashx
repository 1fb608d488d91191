<%@ WebHandler Language="C#" Class="QuareNor.App.Bbs.Web.Attach" %>
