public partial class widgets_ContactDetail
{
    protected global::System.Web.UI.WebControls.PlaceHolder    phContactDetail;
    protected global::System.Web.UI.WebControls.Literal        litName;
    protected global::System.Web.UI.WebControls.Literal        litPosition;
    protected global::System.Web.UI.WebControls.PlaceHolder    phImage;
    protected global::System.Web.UI.WebControls.Literal        litPicture;
    protected global::System.Web.UI.WebControls.Literal        litContact;
    protected global::System.Web.UI.WebControls.PlaceHolder    phOther;
    protected global::widgets_ArticlePresenter                 otherInfo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl contact_contactform;
    protected global::System.Web.UI.WebControls.Literal        litFormName;
    protected global::System.Web.UI.WebControls.Literal        litFormEmail;
    protected global::System.Web.UI.WebControls.Literal        litFormSubject;
    protected global::System.Web.UI.WebControls.Literal        litFormMessage;
    protected global::System.Web.UI.WebControls.TextBox        contact_form_name;
    protected global::System.Web.UI.WebControls.TextBox        contact_form_email;
    protected global::System.Web.UI.WebControls.TextBox        contact_form_subject;
    protected global::System.Web.UI.WebControls.TextBox        contact_form_message;
    protected global::System.Web.UI.WebControls.Button         contact_form_submit;
}
