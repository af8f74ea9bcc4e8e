<%@ Control Language="C#" Inherits="widgets_Articles" %>
<%@ Register Src="~/ArticlesList.ascx" TagPrefix="uc" TagName="ArticlesList" %>
<uc:ArticlesList ID="al" runat="server" />
