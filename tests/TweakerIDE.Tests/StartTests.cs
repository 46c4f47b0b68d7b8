/*
 * Tests that start the designer through Harness and check what startup does: a first run in an
 * empty folder, a declined licence, records loaded from an existing Controls.xml, and a stored
 * reminder date read under a day-first culture. Each test makes its own Harness, which moves the
 * current folder and cleans up on dispose. Steps run on the window's thread and copy values into
 * locals, which the asserts check once Run has returned.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TweakerIDE.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartInAnEmptyFolderMakesControlsXmlAndOpensTheDesigner()
        {
            using (Harness run = new Harness())
            {
                PropertyGrid grid = null;
                // Invoking the entry point runs startup as Program does, licence and first-run
                // boxes included; the default Answer agrees to the licence and says No to the
                // rest.
                run.Run(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null), main =>
                {
                    grid = Harness.Get<PropertyGrid>(main, "PropGrid");
                    // Clicking into the grid before anything else reads the page's settings.
                    Harness.Call(main, "PropGrid_Enter", grid, EventArgs.Empty);
                    return true;
                });

                Assert.Contains(run.Shown, text => text.Contains("License Agreement"));
                Assert.Contains(run.Shown, text => text.Contains("Restore Point"));
                Assert.Contains(run.Shown, text => text.Contains("change the Author's Name and Program Name once"));
                // The Enter call in the step put the page's settings object into the grid.
                Assert.IsType<TabControlProperties>(grid.SelectedObject);
                SavetoXML form = Harness.Form0();
                Assert.False(form.Build);
                Assert.True(Guid.TryParse(form.ProgramGuid, out _));
                // The author is stored encrypted with the program's Guid as key, so decrypting
                // needs that same Guid.
                Assert.Equal("Invalid", EncDec.Decrypt(form.Author, form.ProgramGuid));
            }
        }

        [Fact]
        public void DeclinedLicenceClosesTheDesigner()
        {
            using (Harness run = new Harness())
            {
                // With No to the licence, the program ends before the step timer finds a visible
                // Form1, so the step never runs and only the licence box appears.
                run.Answer = text => "No";
                bool stepRan = false;
                run.Run(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null), main => stepRan = true);

                Assert.False(stepRan);
                Assert.Single(run.Shown);
            }
        }

        [Fact]
        public void TextBoxInControlsXmlLoadsOntoThePage()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("TextBox", "TextBox1", 40, 50, null);
                // An ampersand and angle brackets must survive both the XML file and the label
                // text.
                Harness.Add("Label", "Label1", 40, 90, record => record.strName = "Tom & <Jerry>");
                Control loaded = null;
                string caption = null;
                run.RunForm(main =>
                {
                    loaded = Harness.Get<Panel>(main, "panel1").Controls["TextBox1"];
                    caption = Harness.Get<Panel>(main, "panel1").Controls["Label1"].Text;
                    return true;
                });

                Assert.IsType<TextBox>(loaded);
                Assert.Equal(40, loaded.Left);
                Assert.Equal(50, loaded.Top);
                Assert.Equal("Tom & <Jerry>", caption);
                Assert.Equal("Tom & <Jerry>", Harness.Record("Label1").strName);
            }
        }

        [Fact]
        public void DesignerStartsUnderADayFirstCultureAfterAMonthFirstDate()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                string key = @"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + Harness.Form0().ProgramGuid;
                // The last reminder, stored month first, long enough ago to remind again.
                Registry.SetValue(key, "RestorePoint", "1/25/2026");
                CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
                // DefaultThreadCurrentCulture reaches the harness's new thread; under de-DE,
                // "1/25/2026" read with the thread culture would have month 25.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                bool opened = false;
                try
                {
                    run.RunForm(main => opened = true);
                }
                finally
                {
                    // Restored in finally so later tests get the old default culture even when Run
                    // throws.
                    CultureInfo.DefaultThreadCurrentCulture = culture;
                }

                Assert.True(opened);
                Assert.Contains(run.Shown, text => text.Contains("Restore Point"));
                // The reminder writes the date back month first in the invariant culture, whatever
                // the thread culture is.
                Assert.Equal(DateTime.Now.ToString("M/d/yyyy", CultureInfo.InvariantCulture), Registry.GetValue(key, "RestorePoint", null));
            }
        }
    }
}
