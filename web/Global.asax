<%@ Application Language="C#" Inherits="QuareNor.Site.Web.Global" %>
