/*
 * Provides test fixtures for crawling and for driving Windows Forms. TestSite serves a fixed map
 * of paths to HTML on a loopback port, answering on a background thread until it is disposed.
 * FormAccess reaches a form's private fields by reflection so tests can click its buttons. It can
 * also answer the next message box by polling the open forms from a forms timer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The crawler and the forms share process-wide singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XSpider.Tests
{
    /// <summary>
    /// A small site served on 127.0.0.1 for the crawls.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        /// <summary>
        /// Started in the constructor and closed in Dispose; closing it ends the Serve loop.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keys are URL absolute paths starting with "/", for example "/sub/page2.html"; values are
        /// the HTML bodies.
        /// </summary>
        private readonly Dictionary<string, string> _pages;

        public string Root { get; private set; }

        public TestSite(Dictionary<string, string> pages)
        {
            _pages = pages;
            // Binding to port 0 lets the OS pick a free port, which is read and then released so
            // the HttpListener can claim it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            Root = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Root + "/");
            _listener.Start();
            // A background thread does not keep the test process alive if Dispose is never called.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static TestSite Default()
        {
            // The index page links to local pages, another host, a fragment, an image, a
            // javascript: link, a parent path, a page that is not served and pages two and three
            // folders deep. Only three paths are served.
            return new TestSite(new Dictionary<string, string>
            {
                { "/index.html", "<html><head><title>Home</title></head><body><p class=\"price\">10</p>"
                    + "<a href=\"page1.html\">one</a><a href=\"/sub/page2.html\">two</a>"
                    + "<a href=\"http://other.example/x.html\">other host</a><a href=\"page1.html#top\">fragment</a>"
                    + "<a href=\"pic.png\">image</a><a href=\"javascript:void(0)\">script</a><a href=\"../up.html\">up</a>"
                    + "<a href=\"missing.html\">missing</a><a href=\"/a/b/two.html\">two folders</a><a href=\"/a/b/c/three.html\">three folders</a></body></html>" },
                { "/page1.html", "<html><head><title>One</title></head><body><p class=\"price\">20</p><a href=\"index.html\">home</a></body></html>" },
                { "/sub/page2.html", "<html><head><title>Two</title></head><body><p class=\"price\">30</p></body></html>" },
            });
        }

        public string Url(string path)
        {
            return Root + path;
        }

        private void Serve()
        {
            // Handles one request at a time, in order of arrival.
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives, and throws once the listener is closed,
                    // which ends the thread.
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string page;
                // On a miss, TryGetValue leaves page null, so the body is "not found".
                byte[] body = Encoding.UTF8.GetBytes(_pages.TryGetValue(context.Request.Url.AbsolutePath, out page) ? page : "not found");
                // The status comes from the same lookup, so unknown paths get 404 with an HTML
                // content type.
                context.Response.StatusCode = page != null ? 200 : 404;
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    /// <summary>
    /// Reaches the controls and handlers of a form as the designer builds them.
    /// </summary>
    public static class FormAccess
    {
        public static T Get<T>(object form, string name)
        {
            // Looks up a non-public instance field on the form's runtime type, so name must be the
            // designer's field name.
            return (T) form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static void Click(object form, string button)
        {
            Get<Button>(form, button).PerformClick();
            // Pumps the message queue so that work posted by the click runs before the caller
            // continues.
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the next message box, and returns the text that it showed (Mono's message box
        /// keeps it in msgbox_text).
        /// </summary>
        public static Func<string> AnswerMessageBox(DialogResult answer)
        {
            // Filled in on the UI thread by the timer and read later through the returned
            // delegate.
            string shown = null;
            // A forms timer ticks on the UI thread, so it keeps firing while a modal message box
            // runs its own message loop. Call this before the box is shown.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        // Stops at the first matching form, so only one box is answered.
                        timer.Stop();
                        shown = Get<string>(open, "msgbox_text");
                        // Setting DialogResult on a modal form closes it with that answer.
                        open.DialogResult = answer;
                        return;
                    }
                }
            };
            timer.Start();
            // Returns null until a box has been seen.
            return () => shown;
        }
    }
}
