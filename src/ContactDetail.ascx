<%@ Control Language="C#" Inherits="widgets_ContactDetail" %>
<%@ Register Src="~/ArticlePresenter.ascx" TagPrefix="uc" TagName="ArticlePresenter" %>
<asp:PlaceHolder ID="phContactDetail" runat="server">
    <h1><asp:Literal ID="litName" runat="server" /></h1>
    <p class="contact-position"><asp:Literal ID="litPosition" runat="server" /></p>
    <asp:PlaceHolder ID="phImage" runat="server"><asp:Literal ID="litPicture" runat="server" Text="<img src=&quot;{0}&quot; alt=&quot;{1}&quot; />" /></asp:PlaceHolder>
    <asp:Literal ID="litContact" runat="server" />
    <asp:PlaceHolder ID="phOther" runat="server"><uc:ArticlePresenter ID="otherInfo" runat="server" /></asp:PlaceHolder>
    <div id="contact_contactform" runat="server">
        <p><asp:Literal ID="litFormName" runat="server" Text="Name" /><br /><asp:TextBox ID="contact_form_name" runat="server" /></p>
        <p><asp:Literal ID="litFormEmail" runat="server" Text="E-mail" /><br /><asp:TextBox ID="contact_form_email" runat="server" /></p>
        <p><asp:Literal ID="litFormSubject" runat="server" Text="Subject" /><br /><asp:TextBox ID="contact_form_subject" runat="server" /></p>
        <p><asp:Literal ID="litFormMessage" runat="server" Text="Message" /><br /><asp:TextBox ID="contact_form_message" runat="server" TextMode="MultiLine" /></p>
        <asp:Button ID="contact_form_submit" runat="server" Text="Send" OnClick="contact_form_submit_Click" />
    </div>
</asp:PlaceHolder>
