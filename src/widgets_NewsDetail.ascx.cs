/*
 * Renders one news item chosen by the numeric "ID" query parameter. Page_Load puts the item's
 * HTML-encoded title in litTitle and hands its text to the article presenter. GetTitle is a
 * separate public helper that returns the encoded "title" query parameter.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using MethodExtensions;

public class widgets_NewsDetail : UserControl
    {
        protected Literal litTitle;
        protected widgets_ArticlePresenter ArticlePresenter1;


        public string GetTitle()
        {
            string title = Request.QueryString["title"].NullToEmptyString();

            // A non-breaking space keeps the element from collapsing when no title was given.
            if(title.Length == 0) {
                return "&nbsp;";
            }
            return Server.HtmlEncode(title);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            if(IsPostBack) {
                return;
            }
            string newsID = Request.QueryString["ID"].NullToEmptyString();
            
            // A missing or non-integer ID leaves the control empty.
            if(!newsID.IsInteger()) {
                return;
            }

            int id = newsID.ToInt32();
            DataTable data = ZAdmin.News.GetNewsByID(id);
            // An ID with no matching news row also leaves the control empty.
            if(data.Rows.Count == 0) {
                return;
            }
            DataRow row = data.Rows[0];
            string title = row["title"].ToString().Trim().HtmlEncode();
            string text = row["text"].ToString().Trim();

            litTitle.Text = title;
            ArticlePresenter1.ParseArticle(text);
        }
    }
