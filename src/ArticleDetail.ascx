<%@ Control Language="C#" Inherits="widgets_ArticleDetail" %>
<%@ Register Src="~/ArticlePresenter.ascx" TagPrefix="uc" TagName="ArticlePresenter" %>
<asp:PlaceHolder ID="phTitle" runat="server"><h1><asp:Literal ID="litTitle" runat="server" /></h1></asp:PlaceHolder>
<uc:ArticlePresenter ID="ArticlePresenter1" runat="server" />
<asp:PlaceHolder ID="phArticleFooter" runat="server"><p class="article-footer">
<asp:PlaceHolder ID="phAuthor" runat="server"><span class="article-author"><asp:Literal ID="litAuthor" runat="server" /></span></asp:PlaceHolder>
<asp:PlaceHolder ID="phDate" runat="server"><span class="article-date"><asp:Literal ID="litDate" runat="server" /></span></asp:PlaceHolder>
</p></asp:PlaceHolder>
