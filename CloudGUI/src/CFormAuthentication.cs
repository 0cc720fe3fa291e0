/*
 * Hosts a provider-specific credential control in the upper panel and a help guide page below it,
 * both chosen by SetModule. SetModule builds the matching credential control and a new WebBrowser,
 * then streams an HTML file from the executable's folder into that browser. The title-changed
 * handler reloads the same file once after the page goes blank. GetAuthenticat, GetCloudCredential
 * and SaveCredential forward through dynamic dispatch to the control SetModule last stored, so
 * SetModule must run first. Exceptions are logged rather than rethrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CloudInterfaces;

namespace CloudGUI
{
  public class CFormAuthentication : UserControl
  {
    private bool m_bServiceChanged = true;
    /// <summary>
    /// Set once the page shows a non-empty title; the next empty title then causes one reload and
    /// clears it again.
    /// </summary>
    private bool m_bStopBrowserRefresh;
    private string m_htmlPath;
    private WebBrowser webBrowserHelpGuide;
    /// <summary>
    /// Null until SetModule runs, so the forwarding calls fail before then and end in their catch
    /// blocks.
    /// </summary>
    private UserControl m_form;
    private IContainer components;
    private Label label6;
    private Panel m_panelConnection;
    private Panel panelWebBrowser;

    public CFormAuthentication()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clearing first keeps exactly one credential control in the connection panel across repeated
    /// SetModule calls.
    /// </summary>
    private void ShowForm(UserControl form)
    {
      try
      {
        form.Dock = DockStyle.Fill;
        m_panelConnection.Controls.Clear();
        m_panelConnection.Controls.Add(form);
        form.Show();
      }
      catch (Exception ex)
      {
        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
      }
    }

    public void SetModule(EModules eModules)
    {
      try
      {
        // Any value other than AWS, Box or Dropbox falls through to the Azure Blob control and
        // guide.
        if (eModules == EModules.AWS)
        {
          m_htmlPath = "HelpGuide - For AWS S3.html";
          m_form = new CFormAuthenticationS3();
          ShowForm(m_form);
        }
        else if (eModules == EModules.Box)
        {
          m_htmlPath = "HELPGUIDE - FOR BOX.html";
          m_form = new CFormAuthenticationBox();
          ShowForm(m_form);
        }
        else if (eModules == EModules.Dropbox)
        {
          m_htmlPath = "HELP GUIDE FOR DROPBOX.html";
          m_form = new CFormAuthenticationDropBox();
          ShowForm(m_form);
        }
        else
        {
          m_htmlPath = "HELPGUIDE - FOR AzureBlob.html";
          m_form = new CFormAuthenticationAzureBlob();
          ShowForm(m_form);
        }
      // The old browser is disposed so that repeated SetModule calls do not leave earlier browsers
      // behind in panelWebBrowser.
      if (webBrowserHelpGuide != null && !webBrowserHelpGuide.IsDisposed)
      {
        webBrowserHelpGuide.Dispose();
          }

          // Cleared so that a fresh page must show a title before a blank title can trigger a
          // reload.
          m_bStopBrowserRefresh = false;
      webBrowserHelpGuide = new WebBrowser
      {
        Dock = DockStyle.Fill,
        Location = new Point(42, 261),
        Size = new Size(716, 130)
      };

      panelWebBrowser.Controls.Add(webBrowserHelpGuide);

      // The file name is resolved against the executable's directory; if the file is missing, the
      // exception is logged and the browser stays empty.
      var byteArray = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), m_htmlPath));
      Stream stream = new MemoryStream(byteArray);
      webBrowserHelpGuide.DocumentStream = stream;

      // subscribe the Title changed event.. and attach the file 
      webBrowserHelpGuide.DocumentTitleChanged += WebBrowserHelpText_DocumentTitleChanged;
        }
        catch (Exception ex)
        {
          CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
        }
    }

    /// <summary>
    /// When the title turns non-empty, this arms the flag. When the title later turns empty while
    /// armed, it disarms the flag and streams the file in again, so the guide comes back once per
    /// armed cycle.
    /// </summary>
    private void WebBrowserHelpText_DocumentTitleChanged(object sender, EventArgs e)
    {
      try
      {
        var lhtmlFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), m_htmlPath);

        if (string.IsNullOrEmpty(webBrowserHelpGuide.DocumentTitle) && m_bStopBrowserRefresh)
        {
          m_bStopBrowserRefresh = false;
          var byteArray = File.ReadAllBytes(lhtmlFile);
          Stream stream = new MemoryStream(byteArray);
          webBrowserHelpGuide.DocumentStream = stream;
        }
        else if (!string.IsNullOrEmpty(webBrowserHelpGuide.DocumentTitle))
          m_bStopBrowserRefresh = true;
      }
      catch (Exception ex)
      {
        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
      }
    }

    public bool GetAuthenticat(ICloudConnection cloudConnection, ref string rstrErr)
    {
      try
      {
        // The method is bound on m_form's runtime type; if that fails, the exception's message
        // goes back through rstrErr with false.
        return ((dynamic)m_form).GetCredentialAuthenticat(cloudConnection, ref rstrErr);
      }
      catch (Exception ex)
      {
        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
        rstrErr = ex.Message;
        return false;
      }
    }

    public ICloudCredential GetCloudCredential()
    {
      try
      {
        return ((dynamic)m_form).CloudCredential();
      }
      catch (Exception ex)
      {
        var strerr = ex.Message;
        // Appends every inner message in turn; ex ends up as the innermost exception, so its stack
        // trace is the one logged.
        while (ex.InnerException != null)
        {
          strerr += ex.InnerException.Message;
          ex = ex.InnerException;
        }
        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerr, ex.StackTrace, DateTime.Now));
      }
      return null;
    }

    public void SaveCredential()
    {
      try
      {
        ((dynamic)m_form).SaveCredential();
      }
      catch (Exception ex)
      {
        var strerr = ex.Message;
        while (ex.InnerException != null)
        {
          strerr += ex.InnerException.Message;
          ex = ex.InnerException;
        }
        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerr, ex.StackTrace, DateTime.Now));
      }
    }

    /// <summary>
    /// Only the components container is disposed here; base.Dispose handles the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The label and browser panel sit below the 195-pixel-high connection panel.
    /// </summary>
    private void InitializeComponent()
    {
      this.label6 = new Label();
      this.m_panelConnection = new Panel();
      this.panelWebBrowser = new Panel();
      this.SuspendLayout();
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.label6.Location = new Point(39, 198);
      this.label6.Name = "label6";
      this.label6.Size = new Size(69, 15);
      this.label6.TabIndex = 9;
      this.label6.Text = "Help Guide";
      // 
      // m_panelConnection
      // 
      this.m_panelConnection.Location = new Point(0, 0);
      this.m_panelConnection.Name = "m_panelConnection";
      this.m_panelConnection.Size = new Size(800, 195);
      this.m_panelConnection.TabIndex = 6;
      this.m_panelConnection.TabStop = true;
      // 
      // panelWebBrowser
      // 
      this.panelWebBrowser.BorderStyle = BorderStyle.FixedSingle;
      this.panelWebBrowser.Location = new Point(42, 217);
      this.panelWebBrowser.Name = "panelWebBrowser";
      this.panelWebBrowser.Size = new Size(716, 233);
      this.panelWebBrowser.TabIndex = 14;
      // 
      // CFormAuthentication
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.FromArgb(245, 250, 254);
      this.Controls.Add(this.panelWebBrowser);
      this.Controls.Add(this.m_panelConnection);
      this.Controls.Add(this.label6);
      this.Name = "CFormAuthentication";
      this.Size = new Size(800, 465);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
