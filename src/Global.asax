<%@ Application Inherits="MIDashboard.MvcApplication" Language="C#" %>
