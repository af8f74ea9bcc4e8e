/*
 * Shows a CMS page by the pageid query value, gated by the page's permission group. A public page,
 * or one whose group already matches Session["webuser_group"], is parsed and shown. Otherwise
 * Page_Load redirects to the authorize page with the return URL and required group encrypted.
 * btnLogin_Click checks credentials, stores the user's group in session and reloads the page when
 * that group matches the one kept encrypted in view state.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using MethodExtensions;

public partial class widgets_PageDetail : UserControl
{
    /// <summary>
    /// Messages shown in litInfoText by the login handler.
    /// </summary>
    const string ENTER_FIELDS       = "Please enter your Username and Password.";
    const string WRONG_CREDENTIALS  = "Invalid Username or Password.";
    const string ACCOUNT_DISABLED   = "Sorry, this account is disabled. Please contact Website Administrator.";
    const string NO_PERMISSIONS     = "You do not have permissions to view this page.";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;

        // Reset on each first load; without a page id in the query the page shows nothing.
        ViewState["pt"] = string.Empty;
        if (Request.QueryString["pageid"] == null)
        {
            return;
        }

        string pageID = Request.QueryString["pageid"].Trim();
        // The page id is passed as the trimmed query string; no numeric check is made here.
        DataTable data = ZAdmin.Pages.GetPageByID(pageID);
        if (data.Rows.Count == 0)
        {
            return;
        }

        DataRow row          = data.Rows[0];
        string longTitle     = row["long_title"].ToString().Trim().HtmlEncode();
        string title         = row["title"].ToString().Trim().HtmlEncode();
        string text          = row["text"].ToString().Trim();
        string permission    = row["permission"].ToString().Trim();
        // Kept encrypted so the login handler can compare the required group on postback.
        ViewState["permission"] = Utils.Security.Encrypt(permission);

        // if long title is not empty, use that, otherwise use title
        if (longTitle.Length > 0)
        {
            // The title literal's markup text is a format string whose {0} receives the chosen
            // title.
            litTitle.Text = string.Format(litTitle.Text, longTitle);
            Session["PageTitle"] = longTitle;
        }
        else
        {
            Session["PageTitle"] = title;
            litTitle.Text = string.Format(litTitle.Text, title);
        }

        // permissions
        if (permission.Length == 0 || permission == "0")
        {
            // An empty permission or "0" means no group is required.
            phAuthorization.Visible = false;
            phDetail.Visible = true;
            ArticlePresenter1.ParseArticle(text);
        }
        else
        {
            // already logged in?
            if (Session["webuser_group"].NullToEmptyString().Trim() == permission)
            {
                // The session group must equal the page's permission exactly, after trimming.
                phAuthorization.Visible = false;
                phDetail.Visible = true;
                ArticlePresenter1.ParseArticle(text);
            }
            else
            {
                phAuthorization.Visible = true;
                phDetail.Visible = false;
                phDisabled.Visible = false;
                // redirect
                string authorizeData = Utils.Security.Encrypt(Request.RawUrl + "///" + permission);
                string encodedUrl = Server.UrlEncode(authorizeData);
                // Response.Redirect with one argument ends the response, so nothing after it runs;
                // the data is the encrypted "rawUrl///permission", URL-encoded for the query
                // string.
                Response.Redirect("z-admin/Authorize.aspx?data=" + encodedUrl);
            }
        }
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        string username = tboxUsername.Text.Trim();
        string password = tboxPassword.Text.Trim();

        phDisabled.Visible = false;


        if (username.Length == 0 || password.Length == 0)
        {
            litInfoText.Text = ENTER_FIELDS;
            phDisabled.Visible = true;
            return;
        }

        // A null row means the username and password did not match a user.
        DataRow data = ZAdmin.WebUsersGroups.GetUser(username, password);
        if (data == null)
        {
            litInfoText.Text = WRONG_CREDENTIALS;
            phDisabled.Visible = true;
            return;
        }

        // The group is stored in session before the permission check, so a user who fails here
        // stays logged in with that group.
        string group = data["group_id"].ToString().Trim();
        // login user
        Session["webuser_group"] = group;
        // redirect
        string requiredGroup = Utils.Security.Decrypt(this.ViewState["permission"].ToString());
        // On a match the reload runs Page_Load again, where the session group now matches and the
        // page shows.
        if (requiredGroup == group)
        {
            Utils.JavaScript.ReloadPage(Page);
            return;
        }

        litInfoText.Text = NO_PERMISSIONS;
        phDisabled.Visible = true;
    }
}
