public partial class widgets_Articles
{
    protected global::widgets_ArticlesList al;
}
