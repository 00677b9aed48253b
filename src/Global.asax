<%@ Application Inherits="ECommerceVersionFinal.MvcApplication" Language="C#" %>
