<%@ Control Language="C#" Inherits="widgets_StartPage" %>
<%@ Register Src="~/ArticlePresenter.ascx" TagPrefix="uc" TagName="ArticlePresenter" %>
<asp:PlaceHolder ID="phShowTitle" runat="server"><h1><asp:Literal ID="litTitle" runat="server" Text="{0}" /></h1></asp:PlaceHolder>
<uc:ArticlePresenter ID="ArticlePresenter1" runat="server" />
