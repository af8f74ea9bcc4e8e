<%@ Control Language="C#" Inherits="widgets_CustomPageDetail" %>
<%@ Register Src="~/ArticlePresenter.ascx" TagPrefix="uc" TagName="ArticlePresenter" %>
<asp:PlaceHolder ID="phDetail" runat="server" Visible="false">
    <asp:PlaceHolder ID="phShowTitle" runat="server"><h1><asp:Literal ID="litTitle" runat="server" Text="{0}" /></h1></asp:PlaceHolder>
    <uc:ArticlePresenter ID="ArticlePresenter1" runat="server" />
</asp:PlaceHolder>
<asp:PlaceHolder ID="phAuthorization" runat="server" Visible="false">
    <asp:PlaceHolder ID="phDisabled" runat="server" Visible="false"><p class="login-info"><asp:Literal ID="litInfoText" runat="server" /></p></asp:PlaceHolder>
    <asp:TextBox ID="tboxUsername" runat="server" />
    <asp:TextBox ID="tboxPassword" runat="server" TextMode="Password" />
    <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
</asp:PlaceHolder>
