<%@ Control Language="C#" Inherits="widgets_ArticlesList" %>
<ul class="articles-list"><asp:Literal ID="litList" runat="server" /></ul>
