/*
 * Copies src into a new temp folder, starts the site from it and waits until the site answers,
 * then lets tests run SQL on its database through the sqlite3 tool. Browser acts as one visitor
 * against that running site. Dispose ends the process tree and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;

// Starts the site as start.sh does, on a copy of src/ with a fresh database and a mail folder of its own.
public sealed class SiteFixture : IDisposable
{
    public const string Address = "http://127.0.0.1:18080/";

    public readonly string WebRoot  = Path.Combine(Path.GetTempPath(), "site-tests-" + Guid.NewGuid().ToString("N"));
    public string          MailDir  => Path.Combine(WebRoot, "mail", "new");

    private readonly Process site;

    public SiteFixture()
    {
        // Four levels up from the test binaries is the root that holds src and start.sh.
        string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        Run("cp", "-r", Path.Combine(root, "src"), WebRoot);
        // Removing the copied database keeps data from src out of the tests.
        File.Delete(Path.Combine(WebRoot, "App_Data", "site.db"));

        var start = new ProcessStartInfo(Path.Combine(root, "start.sh"));
        // PORT must match the port in Address, or the wait below never succeeds.
        start.Environment["PORT"]     = "18080";
        start.Environment["WEB_ROOT"] = WebRoot;
        start.Environment["MAIL_DIR"] = Path.Combine(WebRoot, "mail");
        site = Process.Start(start);

        // Polls once a second for about two minutes; a refused connection surfaces through .Result
        // as an AggregateException and is ignored, and a failing status just waits again.
        for (int i = 0; i < 120; i++)
        {
            try
            {
                if (new HttpClient().GetAsync(Address).Result.IsSuccessStatusCode)
                    return;
            }
            catch (AggregateException) { }
            Thread.Sleep(1000);
        }
        throw new TimeoutException("the site did not start");
    }

    public static string Run(string file, params string[] args)
    {
        var info = new ProcessStartInfo(file) { RedirectStandardOutput = true };
        foreach (string arg in args)
            info.ArgumentList.Add(arg);
        using Process process = Process.Start(info);
        // Output is read to the end before waiting, so a full pipe cannot block the child.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Trim();
    }

    public string Sql(string sql) => Run("sqlite3", Path.Combine(WebRoot, "App_Data", "site.db"), sql);

    public void Dispose()
    {
        // Kill(true) also ends the processes started by start.sh, not only the script.
        site.Kill(true);
        Directory.Delete(WebRoot, true);
    }
}

// One visitor: a cookie jar, and postbacks that carry the page's view state back.
public sealed class Browser
{
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri(SiteFixture.Address)
    };

    public Uri LastAddress { get; private set; }

    public string Get(string path) => Read(client.GetAsync(path).Result);

    public string PostBack(string path, params (string Name, string Value)[] fields)
    {
        string page = Get(path);
        var form = new List<KeyValuePair<string, string>>();
        // The hidden ASP.NET fields are scraped from the fetched page; a missing field is sent
        // empty.
        foreach (string name in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
            form.Add(new(name, Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value));
        // The content-area prefix is added here, so callers pass short names such as tboxTitle.
        form.AddRange(fields.Select(f => new KeyValuePair<string, string>("ctl00$MainContent$" + f.Name, f.Value)));
        return Read(client.PostAsync(LastAddress, new FormUrlEncodedContent(form)).Result);
    }

    private string Read(HttpResponseMessage response)
    {
        // After redirects this is the final address, so tests can check where they landed and
        // PostBack posts back to that page.
        LastAddress = response.RequestMessage.RequestUri;
        return response.Content.ReadAsStringAsync().Result;
    }
}
