/*
 * Shows an error page whose heading and body come from the "code" query parameter. Page_Load
 * checks that the code is an integer, asks GetCodeValues for a title and text, and builds an HTML
 * fragment for the article presenter. Without a usable code, the presenter gets an empty string.
 * GetCodeValues finds the code's title in an XML file of status entries, then reads a
 * configuration value named after the code to get the body text.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using MethodExtensions;
using System.Xml;


public class widgets_PageErrorPresenter : UserControl
    {
        protected Literal litTitle;
        protected widgets_ArticlePresenter ArticlePresenter1;


        protected void Page_Load(object sender, EventArgs e)
        {
            if(IsPostBack) {
                return;
            }
            litTitle.Text = "Application Error";
            string article = string.Empty;

            if(Request.QueryString["code"] != null) {
                string code = Request.QueryString["code"].Trim();

                if(code.IsInteger()) {
                    Tuple<string, string> tuple = GetCodeValues(code);

                    // With no configured text only the heading is shown; an unknown code yields an
                    // empty title and so "<h2></h2>".
                    if(tuple.Item2.Length > 0) {
                        article = "<h2>" + tuple.Item1 + "</h2>" + tuple.Item2;
                    }
                    else {
                        article = "<h2>" + tuple.Item1 + "</h2>";
                    }
                }
            }
            ArticlePresenter1.ParseArticle(article);
        }


        private Tuple<string, string> GetCodeValues(string code)
        {
            XmlDocument xdoc = new XmlDocument();
            // A null resolver keeps the load from fetching external DTDs or entities.
            xdoc.XmlResolver = null;
            xdoc.Load(Server.MapPath("~/App_Data/HTTPCodes.xml"));

            XmlNodeList nodes = xdoc.DocumentElement.SelectNodes("status");
            string statusTitle = "";

            foreach(XmlNode node in nodes) {
                string codeFromEntry = node.Attributes["code"].Value.Trim();

                if(codeFromEntry == code) {
                    // For example, code "404" with title "Not Found" gives "Not Found (404)".
                    statusTitle = node.Attributes["title"].Value.Trim().HtmlEncode() + " (" + code + ")";

                    // The configuration key is built from the code, e.g. "http_status_code_404".
                    DataTable data = ZAdmin.Configuration.GetConfigurationValue("http_status_code_" + code);
                    // Without a configuration row the loop continues, and the method ends with the
                    // title and empty text.
                    if(data.Rows.Count > 0) {
                        string codeText = data.Rows[0]["value"].NullToEmptyString().Trim();

                        return new Tuple<string, string>(statusTitle, codeText);
                    }
                }
            }
            // Reached when no entry matches, which leaves the title empty, or when the match had
            // no configuration value.
            return new Tuple<string, string>(statusTitle, "");
        }
    }
