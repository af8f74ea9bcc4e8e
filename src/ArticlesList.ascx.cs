/*
 * Fills litList with one link per published article of the columns named in Categories, at most
 * DataID of them, but only on the first load and only when Categories is set.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MethodExtensions;

public class widgets_ArticlesList : UserControl
{
    protected Literal litList;

    public string Categories { get; set; }
    public int    DataID     { get; set; }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack || string.IsNullOrEmpty(Categories))
            return;

        DataTable articles = ZAdmin.Articles.GetArticlesByColumns(Categories, DataID);
        StringBuilder list = new StringBuilder();
        foreach (DataRow article in articles.Rows)
        {
            string title = article["title"].ToString().Trim();
            // The title is URL-encoded for the query string and HTML-encoded for the link text, so
            // "New & shiny" becomes title=New+%26+shiny and New &amp; shiny.
            list.AppendFormat("<li><a href=\"Article.aspx?ID={0}&amp;title={1}\">{2}</a></li>", article["id"], HttpUtility.UrlEncode(title), title.HtmlEncode());
        }
        litList.Text = list.ToString();
    }
}
