<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/widgets_CustomPageDetail.ascx" TagPrefix="uc" TagName="widgets_CustomPageDetail" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:widgets_CustomPageDetail ID="widgets_CustomPageDetail1" runat="server" />
</asp:Content>
