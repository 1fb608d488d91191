<%@ WebHandler Language="C#" Class="QuareNor.App.Shop.Web.Ajax" %>
