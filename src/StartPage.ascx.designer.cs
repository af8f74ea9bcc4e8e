public partial class widgets_StartPage
{
    protected global::System.Web.UI.WebControls.PlaceHolder phShowTitle;
    protected global::System.Web.UI.WebControls.Literal     litTitle;
    protected global::widgets_ArticlePresenter              ArticlePresenter1;
}
