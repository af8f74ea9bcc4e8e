public partial class widgets_ArticleDetail
{
    protected global::System.Web.UI.WebControls.PlaceHolder phTitle;
    protected global::System.Web.UI.WebControls.Literal     litTitle;
    protected global::widgets_ArticlePresenter              ArticlePresenter1;
    protected global::System.Web.UI.WebControls.PlaceHolder phArticleFooter;
    protected global::System.Web.UI.WebControls.PlaceHolder phAuthor;
    protected global::System.Web.UI.WebControls.Literal     litAuthor;
    protected global::System.Web.UI.WebControls.PlaceHolder phDate;
    protected global::System.Web.UI.WebControls.Literal     litDate;
}
