<%@ Page Language="C#" ValidateRequest="false" %>
<%@ Register TagPrefix="ewe" Namespace="eWebEditorControl" Assembly="eWebEditorServerControl" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>eWebEditor example</title>
</head>
<body>
	<form id="form1" runat="server">
		<ewe:eWebEditor id="Editor1" runat="server" StyleID="office2003" Width="600px" Height="300px" />
		<asp:Button id="Save" runat="server" Text="Save" />
	</form>
	<% if (IsPostBack) { %>
	<h2>Saved</h2>
	<div id="Saved"><%= Server.HtmlEncode(Editor1.Value) %></div>
	<% } %>
</body>
</html>
