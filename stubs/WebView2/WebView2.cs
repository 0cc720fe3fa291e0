// Stand-in for the WebView2 WinForms control and its core types (Microsoft.Web.WebView2; the real control needs Edge's
// WebView2 runtime, absent on Linux): only the members the project calls. Setting Source fetches the page over HTTP,
// follows redirects by hand and raises SourceChanged on the UI thread for each address reached, also for one whose
// host doesn't answer (then it stops). Nothing is rendered and no browsing data is kept.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        private Uri m_source;

        public event EventHandler<CoreWebView2SourceChangedEventArgs> SourceChanged;

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source
        {
            get { return m_source; }
            set { Uri uri = value; new Thread(() => Navigate(uri)) { IsBackground = true }.Start(); }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            CoreWebView2 = new CoreWebView2();
            return Task.FromResult(0);
        }

        private void Navigate(Uri uri)
        {
            try
            {
                while (uri != null && !IsDisposed)
                {
                    m_source = uri;
                    MethodInvoker raise = () => SourceChanged?.Invoke(this, new CoreWebView2SourceChangedEventArgs());
                    if (IsHandleCreated)
                        Invoke(raise);
                    else
                        raise();
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                    request.AllowAutoRedirect = false;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        string strLocation = response.Headers["Location"];
                        uri = (int)response.StatusCode / 100 == 3 && strLocation != null ? new Uri(uri, strLocation) : null;
                    }
                }
            }
            catch (Exception)
            {
                // An address whose host doesn't answer (or a window already closed) ends the navigation.
            }
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2SourceChangedEventArgs : EventArgs
    {
    }

    public class CoreWebView2Environment
    {
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    public class CoreWebView2
    {
        public CoreWebView2Profile Profile { get; } = new CoreWebView2Profile();
    }

    /// <summary>The stand-in keeps no cookies or cache, so there is nothing to clear.</summary>
    public class CoreWebView2Profile
    {
        public Task ClearBrowsingDataAsync()
        {
            return Task.FromResult(0);
        }
    }
}
