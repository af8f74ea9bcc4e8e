/*
 * Shows a custom page picked by the "id" query parameter and gates its content by a permission
 * stored with the page. On the first load, Page_Load reads the page row and sets the title. It
 * then either renders the text through the article presenter or, when the session's group differs
 * from the required permission, redirects to an authorization page. The required permission is
 * kept encrypted in ViewState so that btnLogin_Click can compare it on postback with the group of
 * the user who logs in. That handler stores the user's group in Session and reloads the page only
 * when the two match.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using MethodExtensions;


public class widgets_CustomPageDetail : UserControl
    {
        private const string ACCOUNT_DISABLED = "Sorry, this account is disabled. Please contact Website Administrator.";
        private const string WRONG_CREDENTIALS = "Invalid Username or Password.";
        private const string ENTER_FIELDS = "Please enter your Username and Password.";
        private const string NO_PERMISSIONS = "You do not have permissions to view this page.";

        protected Literal litTitle;
        protected PlaceHolder phShowTitle;
        protected widgets_ArticlePresenter ArticlePresenter1;
        protected PlaceHolder phDetail;
        protected TextBox tboxUsername;
        protected TextBox tboxPassword;
        protected Literal litInfoText;
        protected PlaceHolder phDisabled;
        protected Button btnLogin;
        protected PlaceHolder phAuthorization;


        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request fills the controls; postbacks keep their state and run the
            // login handler instead.
            if(IsPostBack) {
                return;
            }
            ViewState["pt"] = string.Empty;


            // Without an "id" in the query string the page stays empty.
            if(Request.QueryString["id"] == null) {
                return;
            }
            int id = Request.QueryString["id"].Trim().ToInt32();
            DataTable data = ZAdmin.CustomPages.GetPageByID(id);
            if(data.Rows.Count == 0) {
                return;
            }
            DataRow row = data.Rows[0];
            string title = row["title"].ToString().Trim().HtmlEncode();
            string text = row["text"].ToString().Trim();
            bool showTitle = row["show_title"].NullToTrueValue();
            string permission = row["permission"].ToString().Trim();
            // Encrypted so it can travel through ViewState to btnLogin_Click, which decrypts it
            // for the comparison.
            ViewState["permission"] = Utils.Security.Encrypt(permission);

            Session["PageTitle"] = title;
            // The markup's text in litTitle serves as a format template whose placeholder receives
            // the encoded title.
            litTitle.Text = string.Format(litTitle.Text, title);
            phShowTitle.Visible = showTitle;

            // An empty permission or "0" marks the page as open to everyone.
            if(permission.Length == 0 || permission == "0") {
                phAuthorization.Visible = false;
                phDetail.Visible = true;

                ArticlePresenter1.ParseArticle(text);
            }
            else {
                // The session group is the one btnLogin_Click stores after a successful login.
                if(Session["webuser_group"].NullToEmptyString().Trim() == permission) {
                    phAuthorization.Visible = false;
                    phDetail.Visible = true;
                    ArticlePresenter1.ParseArticle(text);
                }
                else {
                    // The current URL and the required permission are joined with "///" before
                    // encryption, e.g. "/page.aspx?id=5///3", and sent as one URL-encoded
                    // parameter.
                    string authorizeData = Server.UrlEncode(Utils.Security.Encrypt(Request.RawUrl + "///" + permission));
                    Response.Redirect("z-admin/Authorize.aspx?data=" + authorizeData);

                    phAuthorization.Visible = true;
                    phDetail.Visible = false;
                    phDisabled.Visible = false;
                }
            }
        }


        protected void btnLogin_Click(object sender, EventArgs e)
        {
            string user = tboxUsername.Text.Trim();
            string pass = tboxPassword.Text.Trim();
            phDisabled.Visible = false;

            // Both fields must be non-empty after trimming; otherwise the message panel shows the
            // prompt.
            if(user.Length == 0 || pass.Length == 0) {
                litInfoText.Text = ENTER_FIELDS;
                phDisabled.Visible = true;
                return;
            }

            // A null row means no user matched the given name and password.
            DataRow row = ZAdmin.WebUsersGroups.GetUser(user, pass);
            if(row == null) {
                litInfoText.Text = WRONG_CREDENTIALS;
                phDisabled.Visible = true;
                return;
            }

            string curUserGroupID = row["group_id"].ToString().Trim();
            // The group is kept in Session even when it does not match, so later page loads
            // compare against it.
            Session["webuser_group"] = curUserGroupID;
            string permission = Utils.Security.Decrypt(ViewState["permission"].ToString());

            // On a match the page is reloaded by script, so Page_Load can run its session check
            // again.
            if(permission == curUserGroupID) {
                Utils.JavaScript.ReloadPage(Page);
                return;
            }

            litInfoText.Text = NO_PERMISSIONS;
            phDisabled.Visible = true;
        }
    }
