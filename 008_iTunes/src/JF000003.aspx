<%@ Page Language="C#" Inherits="iTunes.JF000003" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:TextBox ID="txtASPTextBox" runat="server" />
                <asp:Button ID="butSend" runat="server" Text="Send" OnClick="butSend_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
