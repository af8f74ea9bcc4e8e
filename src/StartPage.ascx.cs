/*
 * Builds the start page from the configuration table: title, body and title visibility come from
 * their startpage_* keys, and the session page title is always "Home".
 */
using System;
using System.Data;
using System.Web.UI;
using MethodExtensions;

public partial class widgets_StartPage : UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;

        DataTable configuration = ZAdmin.Configuration.GetConfiguration();

        string pageTitle    = "&nbsp;";
        string articleText  = string.Empty;
        bool   showTitle    = true;

        // Every configuration row is scanned, so if a key appears twice the last row wins.
        foreach (DataRow row in configuration.Rows)
        {
            string key   = row["key"].ToString().Trim();
            string value = row["value"].ToString().Trim();

            if (key == "startpage_title")
            {
                pageTitle = value.HtmlEncode();
            }

            if (key == "startpage_text")
            {
                articleText = value;
            }

            if (key == "startpage_showtitle")
            {
                // Without the key the title shows, but any value other than exactly "1" hides it.
                showTitle = value == "1";
            }
        }

        Session["PageTitle"] = "Home";

        // display page
        litTitle.Text = string.Format(litTitle.Text, pageTitle);
        phShowTitle.Visible = showTitle;
        ArticlePresenter1.ParseArticle(articleText);
    }
}
