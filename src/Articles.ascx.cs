/*
 * Passes the column ID from the query string and the column's articles_list value to the al
 * control, which does the listing.
 */
using System;
using System.Data;
using MethodExtensions;

public partial class widgets_Articles : System.Web.UI.UserControl
{
    private void bindData()
    {
        if (String.IsNullOrEmpty(Request.QueryString["ID"]))
            return;
        string id = Request.QueryString["id"].Trim();
        if (!id.IsInteger())
            return;
        DataRow column = ZAdmin.Columns.GetColumnByID(id.ToInt32());
        if (column == null)
            return;

        // A zero or null articles_list is stored as -1 before it goes to al.DataID.
        int articlesList = column["articles_list"].NullToZero();
        if (articlesList == 0)
            articlesList = -1;
        this.al.Categories = id;
        this.al.DataID = articlesList;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            return;

        bindData();
    }
}
