<%@ Application Inherits="Allabex.UpdateService.WebApplication" Language="C#" %>
