<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/widgets_PageErrorPresenter.ascx" TagPrefix="uc" TagName="widgets_PageErrorPresenter" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:widgets_PageErrorPresenter ID="widgets_PageErrorPresenter1" runat="server" />
</asp:Content>
