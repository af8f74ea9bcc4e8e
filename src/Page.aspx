<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/PageDetail.ascx" TagPrefix="uc" TagName="PageDetail" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PageDetail ID="PageDetail1" runat="server" />
</asp:Content>
