<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/Articles.ascx" TagPrefix="uc" TagName="Articles" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Articles ID="Articles1" runat="server" />
</asp:Content>
