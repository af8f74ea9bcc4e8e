<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/widgets_NewsDetail.ascx" TagPrefix="uc" TagName="widgets_NewsDetail" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <div class="page-title"><%= widgets_NewsDetail1.GetTitle() %></div>
    <uc:widgets_NewsDetail ID="widgets_NewsDetail1" runat="server" />
</asp:Content>
