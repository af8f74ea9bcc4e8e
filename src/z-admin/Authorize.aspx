<%@ Page Language="C#" MasterPageFile="~/Site.master" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    const string ENTER_FIELDS       = "Please enter your Username and Password.";
    const string WRONG_CREDENTIALS  = "Invalid Username or Password.";
    const string NO_PERMISSIONS     = "You do not have permissions to view this page.";

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // data holds the return address and the required group, joined by "///"
        string[] data     = Utils.Security.Decrypt(Request.QueryString["data"]).Split(new[] { "///" }, StringSplitOptions.None);
        string   username = tboxUsername.Text.Trim();
        string   password = tboxPassword.Text.Trim();

        if (username.Length == 0 || password.Length == 0)
        {
            litInfoText.Text = ENTER_FIELDS;
            return;
        }

        DataRow user = ZAdmin.WebUsersGroups.GetUser(username, password);
        if (user == null)
        {
            litInfoText.Text = WRONG_CREDENTIALS;
            return;
        }

        string group = user["group_id"].ToString().Trim();
        Session["webuser_group"] = group;
        if (group == data[1])
        {
            Response.Redirect(data[0]);
            return;
        }

        litInfoText.Text = NO_PERMISSIONS;
    }
</script>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p class="login-info"><asp:Literal ID="litInfoText" runat="server" /></p>
    <p>Username<br /><asp:TextBox ID="tboxUsername" runat="server" /></p>
    <p>Password<br /><asp:TextBox ID="tboxPassword" runat="server" TextMode="Password" /></p>
    <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
</asp:Content>
