<%@ Application Codebehind="Global.asax.cs" Inherits="Conference.MvcApplication" Language="C#" %>
