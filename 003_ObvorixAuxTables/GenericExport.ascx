<%@ Control Language="C#" AutoEventWireup="true" Inherits="GenericExport" %>
<asp:Button ID="ButtonExport" runat="server" Text="Exportar" OnClick="ButtonExport_Click" />
