<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/ArticleDetail.ascx" TagPrefix="uc" TagName="ArticleDetail" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <div class="page-title"><%= ArticleDetail1.GetTitle() %></div>
    <uc:ArticleDetail ID="ArticleDetail1" runat="server" />
</asp:Content>
