<%@ Application Inherits="ECommerceVersionFinal.MvcApplication" %>
