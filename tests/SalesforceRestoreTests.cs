using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CloudInterfaces;
using ProjectAttributes;
using ReadWriteXml;
using SalesForceRestore;
using Xunit;

namespace Tests
{
    public class SalesforceRestoreTests
    {
        /// <summary>Runs the action while a timer answers every message box (Yes/OK) and collects its text.</summary>
        static List<string> Answering(Action action)
        {
            List<string> lstTexts = new List<string>();
            DateTime dtEnd = DateTime.Now.AddSeconds(60);
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        lstTexts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                        form.DialogResult = DialogResult.Yes;
                    }
                    else if (DateTime.Now > dtEnd && form.Modal)
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return lstTexts;
        }

        [Fact]
        public void WizardWithoutLicenceStopsAtItsLicenceCheck()
        {
            SFParentWizard wizard = new SFParentWizard(CPathHandle.GetLicensePath());
            List<string> lstTexts = Answering(() => wizard.ShowDialog());
            Assert.Contains(lstTexts, x => x.Contains("Please purchase License"));
            Assert.Empty(wizard.Controls.Find("MainPanel", false)[0].Controls);
        }
    }
}
