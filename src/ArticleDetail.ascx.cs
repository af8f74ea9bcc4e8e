/*
 * Renders one article, either from the database by the integer ID in the query string or, when the
 * current page is the preview page, from values held in session. Both paths resolve the shown
 * author the same way and fill the title, author and date literals and their placeholders. They
 * also store the title in Session["PageTitle"] and pass the body to
 * ArticlePresenter1.ParseArticle. On a postback Page_Load returns at once.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using MethodExtensions;

public partial class widgets_ArticleDetail : UserControl
{
    /// <summary>
    /// Returns the title query value HTML-encoded, or a non-breaking space entity when it is
    /// missing or empty, so the markup never gets an empty title.
    /// </summary>
    public string GetTitle()
    {
        string title = Request.QueryString["title"].NullToEmptyString();
        if (title.Length == 0)
        {
            return "&nbsp;";
        }
        else
        {
            return Server.HtmlEncode(title);
        }
    }


    /// <summary>
    /// FileInfo is built from the URL path only to take its last segment, e.g.
    /// "/site/PreviewArticle.aspx" gives "PreviewArticle.aspx".
    /// </summary>
    public string GetCurrentPageName()
    {
        // the source page
        string sPath = System.Web.HttpContext.Current.Request.Url.AbsolutePath;

        // the source FileInfo
        System.IO.FileInfo oInfo = new System.IO.FileInfo(sPath);

        // the source page name
        return oInfo.Name;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;

        // finds out what page are we in
        if (GetCurrentPageName().ToLower().Contains("previewarticle.aspx"))
        {
            // The preview path reads everything from session and must return here so the database
            // lookup below does not run.
            readPreviewArticle();
            return;
        }
        string id         = Request.QueryString["ID"].NullToEmptyString();
        // A missing or non-integer ID leaves the control unfilled.
        if (!Utils.Misc.IsValidInt32(id))
            return;
        int articleId = id.ToInt32();
        DataTable articles = ZAdmin.Articles.GetArticleByID(articleId, true);
        if (articles.Rows.Count == 0)
            return;
        // The read count is raised only after the article row is found, and before any of its
        // fields are read.
        ZAdmin.Articles.UpdateArticleReadCount(articleId);
        DataRow article   = articles.Rows[0];

        string    title       = article["title"].ToString().Trim().HtmlEncode();
        string    text        = article["text"].ToString().Trim();
        string    author      = article["author"].ToString().Trim();
        string    authorAlias = article["author_alias"].ToString().Trim();
        string    date        = Convert.ToDateTime(article["date"]).ToShortDateString();
        bool      showTitle   = article["show_title"].NullToTrueValue();
        bool      showAuthor  = article["show_author"].NullToTrueValue();
        bool      showDate    = article["show_date"].NullToTrueValue();

        // An alias always wins; otherwise the author login is looked up and replaced by
        // capitalized first and last name only when both are non-empty, else the raw login value
        // stays.
        if (authorAlias.Length == 0)
        {
            DataTable users = ZAdmin.RolesLogins.GetUser(author);
            if (users.Rows.Count > 0)
            {
                string first = users.Rows[0]["first"].ToString().Trim();
                string last  = users.Rows[0]["last"].ToString().Trim();
                if (first.Length > 0 && last.Length > 0)
                {
                    author = first.CapitalizeWords() + " " + last.CapitalizeWords();
                }
            }
        }
        else
        {
            author = authorAlias;
        }

        // The comma joins author and date, e.g. "Jane Doe," followed by the date, and is added
        // only when the date is shown.
        if (author.Length > 0)
        {
            if (showDate)
                author += ",";
        }

        Session["PageTitle"] = title;

        litTitle.Text    = title;
        litAuthor.Text   = author.HtmlEncode();
        litDate.Text     = date.HtmlEncode();

        phTitle.Visible  = showTitle;
        phAuthor.Visible = showAuthor;
        phDate.Visible   = showDate;

        ArticlePresenter1.ParseArticle(text);

        // An empty author hides the author placeholder even when show_author is set.
        if (author.Length == 0)
            phAuthor.Visible = false;

        // The footer is shown only if at least one of author or date is still visible.
        phArticleFooter.Visible = phAuthor.Visible || phDate.Visible;
    }


    /// <summary>
    /// Mirrors the database path of Page_Load, taking each field from the "article.*" session keys
    /// set elsewhere, and does not touch any read count.
    /// </summary>
    private void readPreviewArticle()
    {
        string title = Session["article.title"].ToString().Trim();
        string text = Session["article.text"].ToString().Trim();
        string author = Session["article.author"].ToString().Trim();
        string authorAlias = Session["article.alias"].ToString().Trim();
        string date = Convert.ToDateTime(Session["article.date"]).ToShortDateString();
        bool showTitle = Session["article.showTitle"].NullToTrueValue();
        bool showAuthor = Session["article.showAuthor"].NullToTrueValue();
        bool showDate = Session["article.showDate"].NullToTrueValue();
        
        if (authorAlias.Length == 0)
        {
            DataTable users = ZAdmin.RolesLogins.GetUser(author);
            if (users.Rows.Count > 0)
            {
                string first = users.Rows[0]["first"].ToString().Trim();
                string last = users.Rows[0]["last"].ToString().Trim();
                if (first.Length > 0 && last.Length > 0)
                {
                    author = first.CapitalizeWords() + " " + last.CapitalizeWords();
                }
            }
        }
        else
        {
            author = authorAlias;
        }

        if (author.Length > 0)
        {
            if (showDate)
                author += ",";
        }

        Session["PageTitle"] = title.HtmlEncode();

        litTitle.Text = title;
        litAuthor.Text = author.HtmlEncode();
        litDate.Text = date.HtmlEncode();

        phTitle.Visible = showTitle;
        phAuthor.Visible = showAuthor;
        phDate.Visible = showDate;

        if (author.Length == 0)
            phAuthor.Visible = false;

        phArticleFooter.Visible = phAuthor.Visible || phDate.Visible;

        ArticlePresenter1.ParseArticle(text);
    }
}
