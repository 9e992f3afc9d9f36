<%@ Page Inherits="System.Web.Mvc.ViewPage" Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Occurences</title></head>
<body><h1>Occurences</h1></body>
</html>
