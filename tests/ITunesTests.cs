/*
 * Runs the 008_iTunes site as a shared xUnit class fixture and checks it over HTTP. Site starts
 * the serve script on a free loopback port, waits until the service proxy script answers, and
 * stops the script on disposal. ITunesTests then calls the JSON web method, replays an async
 * postback built from a fetched page's hidden fields, and checks the script resources a page links
 * to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The site served by 008_iTunes/serve on a free loopback port while the tests run.
    /// </summary>
    public class Site : IDisposable
    {
        readonly int port;
        public readonly HttpClient Http;

        public Site()
        {
            // Binding to port 0 makes the OS choose a free port. The listener is stopped at once
            // so that the serve script can bind the same number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Serve(port.ToString());
            Http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port + "/"), Timeout = TimeSpan.FromMinutes(2) };
            // Polls the proxy script every 500 ms, at most 120 times, so the constructor waits
            // about a minute at most for the server before the tests run.
            for (int i = 0; !Http.GetAsync("wsITunes.asmx/js").Result.IsSuccessStatusCode && i < 120; i++)
                Thread.Sleep(500);
        }

        public void Dispose()
        {
            // The same script, given "stop" and the port, ends the server started in the
            // constructor.
            Serve("stop " + port);
        }

        static void Serve(string arguments)
        {
            // Runs the serve script through bash with the given arguments and blocks until that
            // process exits.
            Process.Start("bash", Path.Combine(Part.Root, "008_iTunes", "serve") + " " + arguments).WaitForExit();
        }

    }

    /// <summary>
    /// IClassFixture makes xUnit build one Site for all tests in this class and dispose it after
    /// the last one, so the server starts only once per class.
    /// </summary>
    public class ITunesTests : IClassFixture<Site>
    {
        readonly Site site;

        public ITunesTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public async Task GetAllSongsAnswersThirtySongsAsJson()
        {
            HttpResponseMessage answer = await site.Http.PostAsync("wsITunes.asmx/GetAllSongs", new StringContent("{}", Encoding.UTF8, "application/json"));
            string json = await answer.Content.ReadAsStringAsync();
            // The web method's result sits under the "d" property of the returned JSON object.
            JsonElement songs = JsonDocument.Parse(json).RootElement.GetProperty("d");
            Assert.Equal(30, songs.GetArrayLength());
            // Songs must come back ordered by ID, from 0 to 29.
            for (int i = 0; i < 30; i++)
                Assert.Equal(i, songs[i].GetProperty("ID").GetInt32());
            Assert.Equal("305", songs[5].GetProperty("Name").GetString());
            Assert.Equal("495", songs[5].GetProperty("Artist").GetString());
            Assert.Equal(105, songs[5].GetProperty("PlayCount").GetInt32());
        }

        [Theory]
        [InlineData("JF000002.aspx")]
        [InlineData("JF000003.aspx")]
        public async Task SendUpdatesTheTextBoxByAsyncPostback(string page)
        {
            string html = await site.Http.GetStringAsync(page);
            HttpRequestMessage post = new HttpRequestMessage(HttpMethod.Post, page);
            // The header and the __ASYNCPOST field mark a partial postback, so the answer is a
            // pipe-delimited delta rather than a full page.
            post.Headers.Add("X-MicrosoftAjax", "Delta=true");
            // ScriptManager1 names the panel and the button that triggers it. __VIEWSTATE and
            // __EVENTVALIDATION are copied from the hidden inputs of the page just fetched; a
            // missing input gives an empty string, since a failed Regex match has empty groups.
            post.Content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "ScriptManager1", "UpdatePanel1|butSend" },
                { "__ASYNCPOST", "true" },
                { "butSend", "Send" },
                { "txtASPTextBox", "" },
                { "__VIEWSTATE", Regex.Match(html, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"").Groups[1].Value },
                { "__EVENTVALIDATION", Regex.Match(html, "id=\"__EVENTVALIDATION\" value=\"([^\"]*)\"").Groups[1].Value },
            });
            string delta = await (await site.Http.SendAsync(post)).Content.ReadAsStringAsync();
            // A delta record starts with its length, type and id separated by pipes, so the first
            // record must be UpdatePanel1's new content.
            Assert.Matches(@"^\d+\|updatePanel\|UpdatePanel1\|", delta);
            Assert.Contains("value=\"Updated from async postback via update panel\" name=\"txtASPTextBox\"", delta);
        }

        [Fact]
        public async Task JF000004ServesItsScriptManagerAndTheServiceProxy()
        {
            string html = await site.Http.GetStringAsync("JF000004.aspx");
            // The src attribute is HTML-encoded, so &amp; is turned back into & before the URL is
            // requested.
            string script = Regex.Match(html, "src=\"(/ScriptResource.axd[^\"]*)\"").Groups[1].Value.Replace("&amp;", "&");
            Assert.Contains("Sys.Application", await site.Http.GetStringAsync(script));
            Assert.Contains("<script src=\"wsITunes.asmx/js\"", html);
            string proxy = await site.Http.GetStringAsync("wsITunes.asmx/js");
            Assert.Contains("wsITunes.registerClass('wsITunes',Sys.Net.WebServiceProxy);", proxy);
            Assert.Contains("GetAllSongs:function", proxy);
        }
    }
}
