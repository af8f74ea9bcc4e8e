using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public class widgets_ArticlePresenter : UserControl
{
    protected Literal litArticle;

    /// <summary>
    /// Shows the article's stored HTML as it is.
    /// </summary>
    public void ParseArticle(string text)
    {
        litArticle.Text = text;
    }
}
