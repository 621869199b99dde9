<%@ Page Language="C#" Inherits="iTunes.JF000004" %>
<html>
<body>
    <form id="frmMain" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server">
            <Services>
                <asp:ServiceReference Path="wsITunes.asmx" />
            </Services>
        </asp:ScriptManager>
    </form>
</body>
</html>
