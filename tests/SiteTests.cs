/*
 * End-to-end xUnit tests that drive the running site over HTTP. Each test sets up rows with SQL,
 * fetches or posts pages and checks the HTML, the database or the delivered mail. All tests share
 * one SiteFixture, so rows stay between tests; they use separate ids, INSERT OR IGNORE, or clear
 * the rows they depend on. xUnit builds a new class instance for each test, so every test starts
 * with an empty cookie jar.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SiteTests : IClassFixture<SiteFixture>
{
    private readonly SiteFixture site;
    private readonly Browser     browser = new Browser();

    public SiteTests(SiteFixture site)
    {
        this.site = site;
    }

    [Fact]
    public void HomePageShowsConfiguredTitleAndText()
    {
        // With no startpage keys, the heading holds only a non-breaking space.
        site.Sql("DELETE FROM configuration WHERE key LIKE 'startpage%'");
        Assert.Contains("<h1>&nbsp;</h1>", browser.Get("Default.aspx"));

        site.Sql("INSERT INTO configuration VALUES ('startpage_title', 'Tom & Jerry'), ('startpage_text', '<p>Hello</p>'), ('startpage_showtitle', '1')");
        // An empty path is the site root; the title must be HTML-encoded, the text written as raw
        // HTML and the page title left as Home.
        string page = browser.Get("");
        Assert.Contains("<h1>Tom &amp; Jerry</h1>", page);
        Assert.Contains("<p>Hello</p>", page);
        Assert.Contains("<title>Home</title>", page);

        site.Sql("UPDATE configuration SET value = '0' WHERE key = 'startpage_showtitle'");
        Assert.DoesNotContain("<h1>", browser.Get(""));
    }

    [Fact]
    public void ArticleShowsAuthorDateAndCountsReads()
    {
        // The author's names are stored in lower case, and the page must show them capitalized.
        site.Sql("INSERT INTO users VALUES ('jsmith', 'john', 'smith');" +
                 "INSERT INTO articles (id, title, text, author, date) VALUES (10, 'Tom & Jerry', '<p>Body</p>', 'jsmith', '2024-05-01')");

        string page = browser.Get("Article.aspx?ID=10&title=Tom%20%26%20Jerry");
        Assert.Contains("<title>Tom &amp; Jerry</title>", page);
        Assert.Contains("<h1>Tom &amp; Jerry</h1>", page);
        Assert.Contains("<p>Body</p>", page);
        Assert.Matches("John Smith,</span><span class=\"article-date\">[^<]*2024</span>", page);
        // A second view, without the title parameter, brings the count to 2, so each view adds
        // one.
        browser.Get("Article.aspx?ID=10");
        Assert.Equal("2", site.Sql("SELECT read_count FROM articles WHERE id = 10"));
    }

    [Fact]
    public void ArticleAuthorAndVisibilityRules()
    {
        // Article 20 has an alias that replaces the author; 21 hides its date and its author has
        // an empty last name; 22 is unpublished.
        site.Sql("INSERT INTO users VALUES ('ann', 'ann', '');" +
                 "INSERT INTO articles (id, title, author, author_alias, show_date, published) VALUES" +
                 " (20, 'Aliased', 'jsmith', 'The Editor', 1, 1), (21, 'Undated', 'ann', '', 0, 1), (22, 'Draft', 'ann', '', 1, 0)");

        Assert.Contains(">The Editor,</span>", browser.Get("Article.aspx?ID=20"));
        string undated = browser.Get("Article.aspx?ID=21");
        Assert.Contains(">ann</span></p>", undated);
        Assert.DoesNotContain("article-date", undated);
        // An unpublished id, a non-numeric id and an unknown id all give an empty heading, and the
        // draft's read count stays 0.
        foreach (string id in new[] { "22", "abc", "999" })
            Assert.Contains("<h1></h1>", browser.Get("Article.aspx?ID=" + id));
        Assert.Equal("0", site.Sql("SELECT read_count FROM articles WHERE id = 22"));
    }

    [Fact]
    public void PreviewShowsTheFormsValues()
    {
        // Posting the admin preview form must end on PreviewArticle.aspx and show the posted
        // title, HTML text and author.
        string page = browser.PostBack("z-admin/ArticlePreview.aspx",
            ("tboxTitle", "Draft title"), ("tboxText", "<p>draft body</p>"), ("tboxAuthor", "someone"), ("tboxAlias", ""),
            ("tboxDate", "2024-07-04"), ("cbShowTitle", "on"), ("cbShowAuthor", "on"), ("btnPreview", "Preview"));

        Assert.EndsWith("/PreviewArticle.aspx", browser.LastAddress.AbsolutePath);
        Assert.Contains("<h1>Draft title</h1>", page);
        Assert.Contains("<p>draft body</p>", page);
        Assert.Contains(">someone</span></p>", page);
    }

    [Fact]
    public void ColumnListsItsPublishedArticlesNewestFirst()
    {
        // The test expects exactly the two newest published articles of column 2, in date order,
        // just before the closing tag. Column 3, whose second value is NULL, must still list its
        // article, and a non-numeric id must give an empty list.
        site.Sql("INSERT INTO columns VALUES (2, 2), (3, NULL);" +
                 "INSERT INTO articles (id, column_id, title, date, published) VALUES" +
                 " (30, 2, 'Old', '2024-01-01', 1), (31, 2, 'New & shiny', '2024-03-01', 1), (32, 2, 'Middle', '2024-02-01', 1)," +
                 " (33, 2, 'Unpublished', '2024-04-01', 0), (34, 3, 'Elsewhere', '2024-05-01', 1)");

        string page = browser.Get("Articles.aspx?ID=2");
        Assert.Contains("<li><a href=\"Article.aspx?ID=31&amp;title=New+%26+shiny\">New &amp; shiny</a></li><li><a href=\"Article.aspx?ID=32&amp;title=Middle\">Middle</a></li></ul>", page);
        Assert.DoesNotContain("Elsewhere", page);
        Assert.Contains(">Elsewhere</a>", browser.Get("Articles.aspx?ID=3"));
        Assert.Contains("<ul class=\"articles-list\"></ul>", browser.Get("Articles.aspx?ID=abc"));
    }

    /// <summary>
    /// Field names inside the contact control; PostBack adds the content prefix in front of them.
    /// </summary>
    private const string Form = "ContactDetail1$contact_form_";

    private string sendContactForm(string name, string email, string subject, string message)
    {
        return browser.PostBack("Contact.aspx?id=40", (Form + "name", name), (Form + "email", email),
            (Form + "subject", subject), (Form + "message", message), (Form + "submit", "Send"));
    }

    private void addContact()
    {
        // INSERT OR IGNORE and the deletes let several tests call this against the shared
        // database. The rows ban one subject word and one message word, turn the e-mail check on,
        // and point mail at localhost with empty credentials.
        site.Sql("INSERT OR IGNORE INTO contact_categories (id, email, website) VALUES (4, 'Write to', ' ');" +
                 "INSERT OR IGNORE INTO contacts (id, name, category, published, email, semail, website, facebook, sform) VALUES" +
                 " (40, 'Jane Doe', 4, 1, 'jane@example.com', 1, 'https://example.com', 'javascript:alert(1)', 1), (41, 'Hidden', -1, 0, '', 0, '', '', 1);" +
                 "DELETE FROM contact_form; INSERT INTO contact_form (banemails, banSubjects, banMessages, emailCheck) VALUES ('', 'casino', 'lottery', 1);" +
                 "DELETE FROM configuration WHERE key LIKE 'mail_%';" +
                 "INSERT INTO configuration VALUES ('mail_server', 'localhost'), ('mail_user', ''), ('mail_password', '')");
    }

    [Fact]
    public void ContactCardByIdOrName()
    {
        addContact();
        string card = browser.Get("Contact.aspx?id=40");

        // Takes the card from heading to table end, so the two lookups can be compared apart from
        // the rest of the page.
        Func<string, string> cardOf = page => Regex.Match(page, "<h1>.*</table>", RegexOptions.Singleline).Value;
        // The mixed-case name must give the same card, so lookup by name ignores case.
        Assert.Equal(cardOf(card), cardOf(browser.Get("Contact.aspx?name=jANE%20dOE")));
        Assert.Contains("<td class=\"contact-email first\">Write to</td><td class=\"contact-email-value second\"><a href=\"mailto:jane@example.com\">", card);
        Assert.Contains("<td class=\"contact-website first\">Website</td><td class=\"contact-website-value second\"><a href=\"https://example.com\"", card);
        // This facebook value must appear as plain cell text, with no link around it.
        Assert.Contains("<td class=\"contact-facebook-value second\">javascript:alert(1)</td>", card);
        Assert.DoesNotContain("<h1>", browser.Get("Contact.aspx?id=41"));
        // A NULL or empty date must not stop the card from rendering.
        site.Sql("INSERT OR IGNORE INTO contacts (id, name, published, date) VALUES (42, 'Undated', 1, NULL), (43, 'Blank date', 1, '')");
        Assert.Contains("<h1>Undated</h1>", browser.Get("Contact.aspx?id=42"));
        Assert.Contains("<h1>Blank date</h1>", browser.Get("Contact.aspx?id=43"));
    }

    [Fact]
    public void ContactFormSendsTheMessage()
    {
        addContact();
        string page = sendContactForm("Bob", "bob@example.org", "Hello there", "A message");

        Assert.Contains("alert(\"Your message has been successfully sent!\");", page);
        // Single fails when no mail, or more than one, carries this subject.
        string mail = Directory.GetFiles(site.MailDir).Select(File.ReadAllText).Single(m => m.Contains("Subject: Hello there"));
        // The mail must go to the contact's address, come from the name and address entered in the
        // form, and end with the message.
        Assert.Contains("X-RcptTo: jane@example.com", mail);
        Assert.Contains("From: \"Bob\" <bob@example.org>", mail);
        Assert.EndsWith("A message", mail.Trim());
    }

    [Fact]
    public void ContactFormRules()
    {
        addContact();
        Assert.Contains("alert(\"Please enter your Name.\");", sendContactForm("", "bob@example.org", "s", "m"));
        Assert.Contains("alert(\"Subject contains one or more instance of banned words.\");", sendContactForm("Bob", "bob@example.org", "Big Casino!", "m"));
        Assert.Contains("alert(\"Message contains one or more instance of banned words.\");", sendContactForm("Bob", "bob@example.org", "s", "win the lottery"));
        // The test expects this sender to be refused as listed in the spam database.
        Assert.Contains("alert(\"This e-mail address is in Spam database.", sendContactForm("Bob", "spammer@example.com", "s", "m"));
        site.Sql("DELETE FROM configuration WHERE key = 'mail_server'");
        Assert.Contains("alert(\"Error while trying to read E-mail settings!", sendContactForm("Bob", "bob@example.org", "s", "m"));
    }

    [Fact]
    public void OpenPagesShowTheirTitleAndText()
    {
        // Page 50's long title must win over its short one, and page 51 has no long title, so its
        // short one is shown.
        site.Sql("INSERT INTO pages VALUES (50, 'Short', 'Long & title', '<p>open</p>', ''), (51, 'Only title', NULL, '<p>two</p>', '0')");

        string page = browser.Get("Page.aspx?pageid=50");
        Assert.Contains("<h1>Long &amp; title</h1>", page);
        Assert.Contains("<p>open</p>", page);
        Assert.Contains("<h1>Only title</h1>", browser.Get("Page.aspx?pageid=51"));
        // Without the expected id parameter, neither page type shows a heading, and each stays at
        // its own address.
        foreach (string path in new[] { "Page.aspx", "CustomPage.aspx" })
        {
            Assert.DoesNotContain("<h1>", browser.Get(path + "?other=1"));
            Assert.Equal("/" + path, browser.LastAddress.AbsolutePath);
        }
    }

    [Fact]
    public void ProtectedPagesAskForSignIn()
    {
        // The pages and member share the value 7, which outsider lacks, and the test expects only
        // member to get in.
        site.Sql("INSERT INTO pages VALUES (52, 'Members', NULL, '<p>secret</p>', '7');" +
                 "INSERT INTO custom_pages VALUES (53, 'Custom', '<p>custom secret</p>', 0, '7');" +
                 "INSERT INTO web_users VALUES ('member', 'pw', '7'), ('outsider', 'pw', '8')");
        (string, string)[] signIn(string user, string password) =>
            new[] { ("tboxUsername", user), ("tboxPassword", password), ("btnLogin", "Login") };

        browser.Get("Page.aspx?pageid=52");
        string authorize = browser.LastAddress.PathAndQuery;
        // An anonymous request is redirected to the sign-in page, and that address is reused for
        // each attempt below.
        Assert.StartsWith("/z-admin/Authorize.aspx?data=", authorize);
        Assert.Contains("Please enter your Username and Password.", browser.PostBack(authorize, signIn("member", "")));
        Assert.Contains("Invalid Username or Password.", browser.PostBack(authorize, signIn("member", "wrong")));
        string refused = browser.PostBack(authorize, signIn("outsider", "pw"));
        Assert.Contains("You do not have permissions to view this page.", refused);
        Assert.DoesNotContain("secret", refused);

        // A good sign-in redirects back to the first page, and the cookie jar keeps the session,
        // so the custom page opens without signing in again.
        string page = browser.PostBack(authorize, signIn("member", "pw"));
        Assert.Equal("/Page.aspx?pageid=52", browser.LastAddress.PathAndQuery);
        Assert.Contains("<p>secret</p>", page);
        string custom = browser.Get("CustomPage.aspx?id=53");
        Assert.Contains("<p>custom secret</p>", custom);
        Assert.DoesNotContain("<h1>", custom);
    }

    [Fact]
    public void NewsShowsEncodedTitleAndText()
    {
        site.Sql("INSERT INTO news VALUES (60, 'Big <b>news</b>', '<p>News body</p>')");

        string page = browser.Get("News.aspx?ID=60&title=Big");
        // News titles must be HTML-encoded and the body written as raw HTML; a non-numeric id
        // gives an empty heading.
        Assert.Contains("<h1>Big &lt;b&gt;news&lt;/b&gt;</h1>", page);
        Assert.Contains("<p>News body</p>", page);
        Assert.Contains("<h1></h1>", browser.Get("News.aspx?ID=x"));
    }

    [Fact]
    public void ErrorPageShowsTheCodesTitleAndText()
    {
        site.Sql("INSERT INTO configuration VALUES ('http_status_code_404', '<p>Nothing here.</p>')");

        // An unknown page must redirect to Error.aspx and show the status name and code, then the
        // text configured for that code.
        string notFound = browser.Get("nothing.aspx");
        Assert.Equal("/Error.aspx", browser.LastAddress.AbsolutePath);
        Assert.Contains("<h2>Not Found (404)</h2><p>Nothing here.</p>", notFound);
        // With no text configured, only the heading appears; an invalid code falls back to a
        // general heading and an empty text block.
        Assert.Contains("<h2>Service Unavailable (503)</h2></div>", browser.Get("Error.aspx?code=503"));
        Assert.Contains("<h1>Application Error</h1>\n<div class=\"article-text\"></div>", browser.Get("Error.aspx?code=abc"));
    }
}
