<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>time.track</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="LabelMessage" runat="server" />
        <asp:TextBox ID="TextBoxUsername" runat="server" />
        <asp:TextBox ID="TextBoxPassword" runat="server" TextMode="Password" />
        <asp:Button ID="ButtonLogin" runat="server" Text="Entrar" OnClick="ButtonLogin_Click" />
    </form>
</body>
</html>
