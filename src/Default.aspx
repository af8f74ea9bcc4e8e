<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/StartPage.ascx" TagPrefix="uc" TagName="StartPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:StartPage ID="StartPage1" runat="server" />
</asp:Content>
