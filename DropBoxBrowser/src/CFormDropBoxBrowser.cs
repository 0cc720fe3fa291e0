/*
 * Hosts a WebView2 control in a form that opens a given Dropbox sign-in address and closes itself
 * once the browser reaches the approval page. The constructor builds the browser control, attaches
 * the address-change handler and sets the title and icon from the shared project attributes. The
 * Load handler then creates the browser environment and only afterwards navigates. Each address
 * change is checked against the approval page, and a match clears browsing data and closes the
 * form.
 */
using ProjectAttributes;
using System;
using System.ComponentModel;
using System.Drawing;
using static System.Environment;
using System.Windows.Forms;
using CloudInterfaces;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

namespace DropBoxBrowser
{
    public class CFormDropBoxBrowser : Form
    {
        /// <summary>
        /// Created in the constructor rather than by the designer; its CoreWebView2 stays null
        /// until Load has awaited EnsureCoreWebView2Async.
        /// </summary>
        private WebView2 m_webView;
        /// <summary>
        /// Held until Load, because navigation has to wait for the browser environment.
        /// </summary>
        private string m_url;

        private ProjectAttributes.CProjectAttribute m_projectAttribute = null;

        private IContainer components;
        private Label label1;
        private ImageList imageListCompanyIcon;

        public CFormDropBoxBrowser(string url)
        {

            InitializeComponent();
            m_url = url;
            m_webView = new WebView2();
            this.Controls.Add(m_webView);
            m_webView.Dock = DockStyle.Fill;
            // Attached before any navigation, so the first address change is seen too.
            m_webView.SourceChanged += WebView_SourceChanged;
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetProjectTitle();

            // The branding icon index picks one of the two list images. It is scaled to 48x48 and
            // replaces the designer's icon.
            Bitmap bmpIcon = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            IntPtr Hicon = bmpIcon.GetHicon();
            this.Icon = Icon.FromHandle(Hicon);

        }

        private void WebView_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {

            try
            {
                // Closing depends on the address equalling this approval page exactly. Any other
                // page, including one reached after it, leaves the window open.
                if (m_webView.Source == new Uri("https://www.chilkatsoft.com/oauth2_allowed.html"))
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // Browsing data is cleared before closing, so the sign-in cookies are not
                        // left in the shared profile for the next sign-in.
                        m_webView.CoreWebView2.Profile.ClearBrowsingDataAsync();
                        Close();
                    }));
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the window stays open.
                CLogger.GetInstance().WriteErrorLog($" {ex.Message} {ex.StackTrace}  {DateTime.Now}");

            }
        }

        /// <summary>
        /// Because this handler is async void, failures in the awaited calls reach only this catch;
        /// the form then stays open with no page loaded.
        /// </summary>
        private async void CFormDropBoxBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                // The folder path is fixed, so every window of this form shares one browser
                // profile.
                string dataFolderPath = Environment.GetFolderPath(SpecialFolder.LocalApplicationData) + @"\TestWebBrowser";
                CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(null, dataFolderPath);
                await m_webView.EnsureCoreWebView2Async(webView2Environment);
                // Setting Source only after initialization makes navigation use the environment
                // created above rather than a default one.
                m_webView.Source = new Uri(m_url);

                m_webView.Show();
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog($" {ex.Message} {ex.StackTrace}  {DateTime.Now}");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the image list is in components; m_webView sits in Controls and is disposed by
            // the base form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CFormDropBoxBrowser));
            this.label1 = new Label();
            this.imageListCompanyIcon = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.White;
            this.label1.Dock = DockStyle.Bottom;
            this.label1.Location = new Point(0, 527);
            this.label1.Name = "label1";
            this.label1.Size = new Size(168, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Dropbox Authentication Process...";
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = (ImageListStreamer)resources.GetObject("imageListCompanyIcon.ImageStream");
            this.imageListCompanyIcon.TransparentColor = Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            // 
            // CFormDropBoxBrowser
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(714, 540);
            this.Controls.Add(this.label1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "CFormDropBoxBrowser";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Obveza Cloud Backup";
            this.Load += new EventHandler(this.CFormDropBoxBrowser_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
