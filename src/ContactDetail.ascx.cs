/*
 * Shows one contact card and a contact form that mails the contact. A setter picks the contact by
 * name or ID; displayData then builds an HTML table of the filled fields, with labels taken from
 * the contact's category when it has them. It keeps the contact's e-mail encrypted in view state.
 * On submit the handler checks required fields, ban lists and an optional spam-list lookup. It
 * then reads SMTP settings, decrypts that address and sends the message, reporting each outcome
 * through a JavaScript alert.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using MethodExtensions;

public partial class widgets_ContactDetail : UserControl
{
    /// <summary>
    /// Sets from the name as given, HTML-decoded before the match.
    /// </summary>
    public string ContactName      { set { bindData(Server.HtmlDecode(value)); } }
    /// <summary>
    /// Setting either property selects and renders the contact at once.
    /// </summary>
    public int    ContactID        { set { bindData(value); }}

    /// <summary>
    /// Looks for the first contact whose trimmed name matches case-insensitively; name itself is
    /// not trimmed. If none matches, displayData is not called and no contact e-mail is kept for
    /// the form.
    /// </summary>
    protected void bindData(string name)
    {
        DataTable contacts = ZAdmin.Contacts.GetContacts();
        foreach (DataRow data in contacts.Rows)
        { 
            string myname = data["name"].ToString().Trim().ToLower();
            if (myname == name.ToLower())
            {
                displayData(data);
                break;
            }
        }
        
        // Runs whether or not a contact matched; each non-empty form setting replaces the label or
        // button text from the markup.
        DataRow formData = ZAdmin.Contacts.GetContactFormData();
        if (formData != null)
        {
            string formDataName    = formData["name"].ToString().Trim();
            string formDataEmail   = formData["email"].ToString().Trim();
            string formDataSubject = formData["subject"].ToString().Trim();
            string formDataMessage = formData["message"].ToString().Trim();
            string formDataButton  = formData["button"].ToString().Trim();

            if (formDataName.Length > 0)
                litFormName.Text = formDataName;
            if (formDataEmail.Length > 0)
                litFormEmail.Text = formDataEmail;
            if (formDataSubject.Length > 0)
                litFormSubject.Text = formDataSubject;
            if (formDataMessage.Length > 0)
                litFormMessage.Text = formDataMessage;
            if (formDataButton.Length > 0)
                contact_form_submit.Text = formDataButton;
        }
    }

    /// <summary>
    /// Same as the name overload but matches on the id column, where a null id reads as zero.
    /// </summary>
    protected void bindData(int id)
    {
        DataTable contacts = ZAdmin.Contacts.GetContacts();
        foreach (DataRow data in contacts.Rows)
        {
            int myID = data["id"].NullToZero();
            if (id == myID)
            {
                displayData(data);
                break;
            }
        }

        DataRow formData = ZAdmin.Contacts.GetContactFormData();
        if (formData != null)
        {
            string formDataName    = formData["name"].ToString().Trim();
            string formDataEmail   = formData["email"].ToString().Trim();
            string formDataSubject = formData["subject"].ToString().Trim();
            string formDataMessage = formData["message"].ToString().Trim();
            string formDataButton  = formData["button"].ToString().Trim();

            if (formDataName.Length > 0)
                litFormName.Text = formDataName;
            if (formDataEmail.Length > 0)
                litFormEmail.Text = formDataEmail;
            if (formDataSubject.Length > 0)
                litFormSubject.Text = formDataSubject;
            if (formDataMessage.Length > 0)
                litFormMessage.Text = formDataMessage;
            if (formDataButton.Length > 0)
                contact_form_submit.Text = formDataButton;
        }
    }

    /// <summary>
    /// Absolute URIs pass only with an http or https scheme. Other strings pass as relative when
    /// they have no colon or a '/', '?' or '#' before the first colon, e.g. "in/jane" or "a/b:c".
    /// </summary>
    private static bool isLinkableUrl(string url)
    {
        Uri uri;
        if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;

        // relative addresses carry no scheme before the first path, query or fragment delimiter
        int colon = url.IndexOf(':');
        int delimiter = url.IndexOfAny(new[] { '/', '?', '#' });
        return colon < 0 || (delimiter >= 0 && delimiter < colon);
    }

    /// <summary>
    /// Returns valueToCheck when it has non-blank text, else the default passed as whatToChange.
    /// </summary>
    private string nothingIfNull(string whatToChange, string valueToCheck)
    {
        if (valueToCheck.Trim().Length > 0)
            return valueToCheck;
        return whatToChange;
    }

    /// <summary>
    /// Reads every field up front, then fills the card. Each value cell is written as HTML, so each
    /// text field is HTML-encoded before it goes into a row.
    /// </summary>
    private void displayData(DataRow data)
    {
        string    id         = data["id"].ToString().Trim();
        string    name       = data["name"].ToString().Trim();
        string    alias      = data["alias"].ToString().Trim();
        int       category   = data["category"].ToString().Trim().ToInt32();
        bool      published  = data["published"].NullToTrueValue();
        string    image      = data["image"].ToString().Trim();
        string    position   = data["position"].ToString().Trim();
        string    email      = data["email"].ToString().Trim();
        bool      semail     = data["semail"].NullToFalseValue();
        string    address    = data["address"].ToString().Trim();
        string    city       = data["city"].ToString().Trim();
        string    state      = data["state"].ToString().Trim();
        string    postal     = data["postal"].ToString().Trim();
        string    country    = data["country"].ToString().Trim();
        string    phone      = data["telephone"].ToString().Trim();
        string    fax        = data["fax"].ToString().Trim();
        string    skype      = data["skype"].ToString().Trim();
        string    twitter    = data["twitter"].ToString().Trim();
        string    facebook   = data["facebook"].ToString().Trim();
        string    linkedin   = data["linkedin"].ToString().Trim();
        string    website    = data["website"].ToString().Trim();
        bool      sform      = data["sform"].NullToTrueValue();
        string    other      = data["other"].ToString().Trim();
        string    sort1      = data["sort1"].ToString().Trim();
        string    sort2      = data["sort2"].ToString().Trim();
        string    sort3      = data["sort3"].ToString().Trim();
        // A null or empty date stays null; Convert.ToDateTime throws on a value it cannot parse, so
        // a bad date stops the card even though the date is not shown.
        DateTime? updatedOn  = data["date"].NullToEmptyString().Trim().Length > 0 ? Convert.ToDateTime(data["date"]) : (DateTime?)null;

        // contact is not published
        if (!published)
        {
            // An unpublished contact hides the whole card and returns before the e-mail is kept in
            // view state, so the form cannot send for it.
            phContactDetail.Visible = false;
            return;
        }

        // A non-empty alias replaces the name for display and for the image alt text.
        if (alias.Length > 0)
            name = alias;

        litName.Text     = name;
        litPosition.Text = position;
        
        // picture
        if (image.Length == 0)
        {
            phImage.Visible = false;
        }
        else
        {
            phImage.Visible = true;
            string imagePath = "assets/contacts/" + image;
            // The literal's markup text is used as a format string, {0} taking the image path and
            // {1} the encoded name.
            litPicture.Text = string.Format(litPicture.Text, imagePath, Server.HtmlEncode(name));
        }

        string emailLabel    = "E-mail";
        string addressLabel  = "Address";
        string cityLabel     = "City";
        string stateLabel    = "State";
        string postalLabel   = "Postal";
        string countryLabel  = "Country";
        string phoneLabel    = "Phone";
        string faxLabel      = "Fax";
        string websiteLabel  = "Website";
        bool formatEmail     = true;
        bool formatWebsite   = true;

        // get category data
        if (category != -1)
        {
            // A category of -1 skips this lookup. A category row's non-blank labels override the
            // defaults, and its format flags default to true when null.
            DataRow catData = ZAdmin.Contacts.GetCategoryByID(category);
            if (catData != null)
            {
                emailLabel    = nothingIfNull(emailLabel, catData["email"].ToString().Trim());
                addressLabel  = nothingIfNull(addressLabel, catData["address"].ToString().Trim());
                cityLabel     = nothingIfNull(cityLabel, catData["city"].ToString().Trim());
                stateLabel    = nothingIfNull(stateLabel, catData["state"].ToString().Trim());
                postalLabel   = nothingIfNull(postalLabel, catData["postal"].ToString().Trim());
                countryLabel  = nothingIfNull(countryLabel, catData["country"].ToString().Trim());
                phoneLabel    = nothingIfNull(phoneLabel, catData["telephone"].ToString().Trim());
                faxLabel      = nothingIfNull(faxLabel, catData["fax"].ToString().Trim());
                websiteLabel  = nothingIfNull(websiteLabel, catData["website"].ToString().Trim());
                formatEmail   = catData["formatemail"].NullToTrueValue();
                formatWebsite = catData["formatwebsite"].NullToTrueValue();
            }
        }

        // Rows are added in a fixed order and only for non-empty fields.
        HtmlTable contactTable = new HtmlTable();

        // e-mail
        if (email.Length > 0)
        {
            // Kept even when semail hides the address, so the form can still mail a contact whose
            // e-mail is not shown.
            this.ViewState["contact_info"] = Utils.Security.Encrypt(email);
            if (semail)
            {
                if (formatEmail)
                    contactTable.Rows.Add(createContactInfoRow(emailLabel, "<a href=\"mailto:" + Server.HtmlEncode(email) + "\">" + email.HtmlEncode() + "</a>", "contact-email"));
                else
                    contactTable.Rows.Add(createContactInfoRow(emailLabel, email.HtmlEncode(), "contact-email"));
            }
        }

        // address
        string[] addressSplit = address.Split('\n');
        // A multi-line address aligns its label to the top, and its newlines become line breaks
        // after encoding.
        bool isAddressMultiline = addressSplit.Length > 1;
        if (address.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(addressLabel, address.HtmlEncode().Replace("\n", "<br/>"), "contact-address", isAddressMultiline));

        // city
        if (city.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(cityLabel, city.HtmlEncode(), "contact-city"));

        // state
        if (state.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(stateLabel, state.HtmlEncode(), "contact-state"));

        // postal
        if (postal.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(postalLabel, postal.HtmlEncode(), "contact-postal"));

        // country
        if (country.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(countryLabel, country.HtmlEncode(), "contact-country"));

        // phone
        if (phone.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(phoneLabel, phone.HtmlEncode(), "contact-phone"));

        // fax
        if (fax.Length > 0)
            contactTable.Rows.Add(createContactInfoRow(faxLabel, fax.HtmlEncode(), "contact-fax"));

        // skype
        if (skype.Length > 0)
            contactTable.Rows.Add(createContactInfoRow("Skype", "<a href=\"skype:" + Server.HtmlEncode(skype) + "?chat\" target=\"_blank\">" + skype.HtmlEncode() + "</a>", "contact-skype"));

        // twitter
        if (twitter.Length > 0)
            contactTable.Rows.Add(createContactInfoRow("Twitter", "<a href=\"http://twitter.com/#!/" + Server.HtmlEncode(twitter) + "\" target=\"_blank\">@" + twitter.HtmlEncode() + "</a>", "contact-twitter"));

        // facebook
        if (facebook.Length > 0)
        {
            // A Facebook or LinkedIn value becomes a link only when isLinkableUrl accepts it, and
            // formatWebsite does not apply to them.
            if (isLinkableUrl(facebook))
                contactTable.Rows.Add(createContactInfoRow("Facebook", "<a href=\"" + Server.HtmlEncode(facebook) + "\" target=\"_blank\">" + facebook.HtmlEncode() + "</a>", "contact-facebook"));
            else
                contactTable.Rows.Add(createContactInfoRow("Facebook", facebook.HtmlEncode(), "contact-facebook"));
        }

        // linkedin
        if (linkedin.Length > 0)
        {
            if (isLinkableUrl(linkedin))
                contactTable.Rows.Add(createContactInfoRow("Linkedin", "<a href=\"" + Server.HtmlEncode(linkedin) + "\" target=\"_blank\">" + linkedin.HtmlEncode() + "</a>", "contact-linkedin"));
            else
                contactTable.Rows.Add(createContactInfoRow("Linkedin", linkedin.HtmlEncode(), "contact-linkedin"));
        }

        // website
        if (website.Length > 0)
        {
            // The website is linked only when the category allows formatting and the URL passes
            // isLinkableUrl; otherwise it is shown as encoded text.
            if (formatWebsite && isLinkableUrl(website))
                contactTable.Rows.Add(createContactInfoRow(websiteLabel, "<a href=\"" + Server.HtmlEncode(website) + "\" target=\"_blank\">" + website.HtmlEncode() + "</a>", "contact-website"));
            else
                contactTable.Rows.Add(createContactInfoRow(websiteLabel, website.HtmlEncode(), "contact-website"));
        }

        // render
        this.litContact.Text = Utils.ControlRenderer.RenderControl(contactTable);

        // other info
        if (other.Length > 0)
        {
            // The other text is parsed like article content by the otherInfo presenter.
            phOther.Visible = true;
            otherInfo.ParseArticle(other);
        }
        else
        {
            phOther.Visible = false;
        }

        // contact form (if enabled)
        contact_contactform.Visible = sform;
    }

    /// <summary>
    /// Builds a two-cell row: the label cell gets "&lt;cssClass&gt; first" and the value cell
    /// "&lt;cssClass&gt;-value second", e.g. "contact-city first" and "contact-city-value second".
    /// Both cells take InnerHtml, so callers pass encoded text.
    /// </summary>
    private HtmlTableRow createContactInfoRow(string field, string value, string cssClass, bool topVerticalAlign = false)
    {
        HtmlTableRow contactRow  = new HtmlTableRow();
        HtmlTableCell contactCell = new HtmlTableCell();
        contactCell.Attributes["class"] = cssClass + " first";
        contactCell.InnerHtml = field;
        if (topVerticalAlign)
            contactCell.Style["vertical-align"] = "top";

        HtmlTableCell valueCell = new HtmlTableCell();
        valueCell.Attributes["class"] = cssClass + "-value second";
        valueCell.InnerHtml = value;

        contactRow.Cells.Add(contactCell);
        contactRow.Cells.Add(valueCell);

        return contactRow;
    }

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    private void alert(string message)
    {
        const string JAVASCRIPT = "alert(\"{0}\");";

        // Double quotes become single quotes, newlines become the \n escape and carriage returns
        // are dropped, so the message stays inside one double-quoted JavaScript string.
        string javascript = string.Format(JAVASCRIPT, message.Replace("\"", "'").Replace("\n", "\\n").Replace("\r", ""));

        // The key is fixed, so ASP.NET adds only the first script registered under it in a
        // request; each caller returns after one alert.
        ScriptManager.RegisterStartupScript(Page, GetType(), "contactform_alert", javascript, true);
    }

    /// <summary>
    /// Queries the Stop Forum Spam API by e-mail. It returns true only when the response contains
    /// success="true" and lacks "&lt;appears&gt;no". Any exception, such as a network failure,
    /// counts as not listed.
    /// </summary>
    private bool emailIsOnSpamList(string email)
    {
        try
        {
            string url = "http://www.stopforumspam.com/api?email=" + Uri.EscapeDataString(email.Trim());
            WebClient client = new WebClient();
            string result = client.DownloadString(url);

            if (result.Contains("success=\"true\""))
            {
                return !result.Contains("<appears>no");
            }

            return false;
        }
        catch
        {
            return false;
        }
    }

    protected void contact_form_submit_Click(object sender, EventArgs e)
    {
        // read input
        string fromName    = contact_form_name.Text.Trim();
        // Inputs are trimmed, so whitespace-only fields count as empty.
        string fromEmail   = contact_form_email.Text.Trim();
        string subject     = contact_form_subject.Text.Trim();
        string message     = contact_form_message.Text.Trim();

        // check fields
        if (fromName.Length == 0)
        {
            // Required fields are checked in order name, e-mail, subject, message, and only the
            // first missing one is reported.
            alert("Please enter your Name.");
            return;
        }
            
        if (fromEmail.Length == 0)
        {
            alert("Please enter your E-mail address.");
            return;
        }

        if (subject.Length == 0)
        {
            alert("Please enter Message subject.");
            return;
        }
            
        if (message.Length == 0)
        {
            alert("Please enter your Message.");
            return;
        }

        // check to see if email is banned
        Func<string[], string, bool> isBanned = (array, value) =>
            {
                // Compares whole values, trimmed and case-insensitive, so "Spam" matches a banned
                // " spam" but "spammy" does not.
                foreach (string s in array)
                {
                    if (s.Trim().ToLower() == value.Trim().ToLower())
                    {
                        return true;
                    }
                }
                return false;
            };

        // The spam lookup stays on when no form settings row exists.
        bool doSpamCheck = true;
        DataRow formData = ZAdmin.Contacts.GetContactFormData();
        if (formData != null)
        {
            // Each ban list is a ';'-separated string; empty entries are dropped.
            string[] banEmails   = formData["banemails"].ToString().Trim().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] banSubjects = formData["banSubjects"].ToString().Trim().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] banMessages = formData["banMessages"].ToString().Trim().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // A null emailCheck value counts as true.
            doSpamCheck = formData["emailCheck"].NullToTrueValue();

            // email
            if (isBanned(banEmails, fromEmail))
            {
                alert("This e-mail address is banned.");
                return;
            }

            // split subject/message
            char[] splittable = ";, ()[]\"'*#$!&/=?-_<>|\\".ToCharArray();
            // Subject and message are cut into tokens on spaces and punctuation before matching,
            // e.g. "Buy cheap-pills!" gives "Buy", "cheap" and "pills".
            string[] subjectSplit = subject.Split(splittable, StringSplitOptions.RemoveEmptyEntries);
            string[] messageSplit = message.Split(splittable, StringSplitOptions.RemoveEmptyEntries);

            // subject
            foreach (string s in subjectSplit)
            {
                if (isBanned(banSubjects, s))
                {
                    alert("Subject contains one or more instance of banned words.");
                    return;
                }
            }

            // message
            foreach (string s in messageSplit)
            {
                if (isBanned(banMessages, s))
                {
                    alert("Message contains one or more instance of banned words.");
                    return;
                }
            }
        }

        // stop forum spam
        if (doSpamCheck && emailIsOnSpamList(fromEmail))
        {
            // This runs after the ban lists, so a banned address is reported as banned rather than
            // as spam.
            alert("This e-mail address is in Spam database. Posting comment disabled");
            return;
        }

        // read email setttings
        string mail_server = ""; string mail_user = ""; string mail_password = "";
        // A missing configuration row makes the Rows[0] access throw, which lands in the catch
        // with the settings error.
        try
        {
            mail_server   = ZAdmin.Configuration.GetConfigurationValue("mail_server").Rows[0]["value"].ToString().Trim();
            mail_user     = ZAdmin.Configuration.GetConfigurationValue("mail_user").Rows[0]["value"].ToString().Trim();
            mail_password = ZAdmin.Configuration.GetConfigurationValue("mail_password").Rows[0]["value"].ToString().Trim();
        }
        catch
        {
            alert("Error while trying to read E-mail settings!\nPlease contact website administrator.");
            return;
        }

        string contactEmail = string.Empty;
        try
        {
            // The encrypted address comes from displayData on an earlier request. If it is missing
            // or fails to decrypt, it ends up empty and the send stops below.
            contactEmail = this.ViewState["contact_info"].ToString();
            contactEmail = Utils.Security.Decrypt(contactEmail);
        }
        catch
        {
            contactEmail = "";
        }

        if (contactEmail.Length == 0)
        {
            alert("Error while trying to read contact e-mail.");
            return;
        }

        // send message
        try
        {
            using (SmtpClient client = new SmtpClient(mail_server))
            {
                client.UseDefaultCredentials = false;
                client.Credentials = new NetworkCredential(mail_user, mail_password);

                // The visitor's address is the sender and the contact's address the recipient. The
                // contact's address also serves as its display name, and the body is sent as plain
                // text.
                using (MailMessage msg = new MailMessage(new MailAddress(fromEmail, fromName), new MailAddress(contactEmail, contactEmail)))
                {
                    msg.IsBodyHtml = false;
                    msg.Subject = subject;
                    msg.Body = message;

                    client.Send(msg);
                }
            }
        }
        catch
        {
            const string HELP = "Error while trying to send your message!\n\nPossible reasons for error are:\n* Not valid E-mail address provided\n* Not valid E-mail settings\n* Wrong credentials.";
            alert(HELP);
            return;
        }

        // reset form
        contact_form_name.Text = "";
        // Fields are cleared only after a successful send, so a failed attempt keeps the visitor's
        // input.
        contact_form_email.Text = "";
        contact_form_subject.Text = "";
        contact_form_message.Text = "";

        alert("Your message has been successfully sent!");
    }
}
