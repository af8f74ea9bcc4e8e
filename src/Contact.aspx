<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Register Src="~/ContactDetail.ascx" TagPrefix="uc" TagName="ContactDetail" %>
<%@ Import Namespace="MethodExtensions" %>
<script runat="server">
    // the card is set on the first load only; the form's postback keeps it in view state
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;
        if (Request.QueryString["id"] != null)
            ContactDetail1.ContactID = Request.QueryString["id"].ToInt32();
        else if (Request.QueryString["name"] != null)
            ContactDetail1.ContactName = Request.QueryString["name"];
    }
</script>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ContactDetail ID="ContactDetail1" runat="server" />
</asp:Content>
