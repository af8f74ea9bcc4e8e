public partial class widgets_PageDetail
{
    protected global::System.Web.UI.WebControls.PlaceHolder phDetail;
    protected global::System.Web.UI.WebControls.Literal     litTitle;
    protected global::widgets_ArticlePresenter              ArticlePresenter1;
    protected global::System.Web.UI.WebControls.PlaceHolder phAuthorization;
    protected global::System.Web.UI.WebControls.PlaceHolder phDisabled;
    protected global::System.Web.UI.WebControls.Literal     litInfoText;
    protected global::System.Web.UI.WebControls.TextBox     tboxUsername;
    protected global::System.Web.UI.WebControls.TextBox     tboxPassword;
}
