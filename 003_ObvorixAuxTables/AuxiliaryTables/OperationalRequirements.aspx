<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuxiliaryTables_OperationalRequirements" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Requisitos operacionais</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Panel ID="MainPanel" runat="server">
            <asp:Image ID="ImageTitle" runat="server" />
            <asp:Label ID="LabelPageTitle" runat="server" />
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdOperationalRequirements"
                        OnRowValidating="ASPxGridView1_RowValidating" OnRowInserting="ASPxGridView1_RowInserting"
                        OnRowUpdating="ASPxGridView1_RowUpdating" OnRowDeleting="ASPxGridView1_RowDeleting">
                        <Columns>
                            <dx:GridViewDataTextColumn FieldName="Name" Caption="Nome" />
                        </Columns>
                    </dx:ASPxGridView>
                    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="Eliminar selecionados" OnClick="ASPxButtonDelete_Click" />
                    <uc:GenericExport ID="btnExport" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </asp:Panel>
    </form>
</body>
</html>
