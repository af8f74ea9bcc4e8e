<%@ Control Language="C#" Inherits="widgets_ArticlePresenter" %>
<div class="article-text"><asp:Literal ID="litArticle" runat="server" /></div>
