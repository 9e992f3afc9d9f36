<%@ Application Inherits="KendoTest.Web.MvcApplication" Language="C#" %>
