<%@ Page Language="C#" MasterPageFile="~/Site.master" ValidateRequest="false" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            tboxDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
    }

    // stores the fields under the keys the preview branch of widgets_ArticleDetail reads
    protected void btnPreview_Click(object sender, EventArgs e)
    {
        Session["article.title"]      = tboxTitle.Text;
        Session["article.text"]       = tboxText.Text;
        Session["article.author"]     = tboxAuthor.Text;
        Session["article.alias"]      = tboxAlias.Text;
        Session["article.date"]       = tboxDate.Text;
        Session["article.showTitle"]  = cbShowTitle.Checked;
        Session["article.showAuthor"] = cbShowAuthor.Checked;
        Session["article.showDate"]   = cbShowDate.Checked;
        Response.Redirect("~/PreviewArticle.aspx");
    }
</script>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Title<br /><asp:TextBox ID="tboxTitle" runat="server" /></p>
    <p>Text<br /><asp:TextBox ID="tboxText" runat="server" TextMode="MultiLine" /></p>
    <p>Author<br /><asp:TextBox ID="tboxAuthor" runat="server" /></p>
    <p>Alias<br /><asp:TextBox ID="tboxAlias" runat="server" /></p>
    <p>Date<br /><asp:TextBox ID="tboxDate" runat="server" /></p>
    <p>
        <asp:CheckBox ID="cbShowTitle" runat="server" Text="Show title" Checked="true" />
        <asp:CheckBox ID="cbShowAuthor" runat="server" Text="Show author" Checked="true" />
        <asp:CheckBox ID="cbShowDate" runat="server" Text="Show date" Checked="true" />
    </p>
    <asp:Button ID="btnPreview" runat="server" Text="Preview" OnClick="btnPreview_Click" />
</asp:Content>
