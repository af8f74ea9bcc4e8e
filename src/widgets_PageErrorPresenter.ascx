<%@ Control Language="C#" Inherits="widgets_PageErrorPresenter" %>
<%@ Register Src="~/ArticlePresenter.ascx" TagPrefix="uc" TagName="ArticlePresenter" %>
<h1><asp:Literal ID="litTitle" runat="server" /></h1>
<uc:ArticlePresenter ID="ArticlePresenter1" runat="server" />
