/*
 * Runs the finished tool, laid out by a template built with true, against values under the test
 * key, then checks the registry and the shown controls. Records for check boxes, text boxes and
 * buttons are added before the form runs; the form then reads the registry to set each control.
 * Steps click boxes, type text, press Apply or command buttons, and the test compares registry
 * values, check states and shown messages afterwards. Restore, preview-end and protected-root
 * cases check what is put back or left in place.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TweakerIDE.Tests
{
    public class FinishedToolTests
    {
        /// <summary>
        /// A check box bound to a value of the test key: data1 when checked, data2 when unchecked,
        /// or deleted on uncheck.
        /// </summary>
        static void CheckBox(string id, string valueName, string type, string data1, string data2, bool delete)
        {
            // With delete set, the second value set is blank, so unchecking removes the value
            // instead of writing data2.
            Harness.Add("CheckBox", id, 20, 20, record =>
            {
                record.regKeyPath1 = Harness.TestKey;
                record.valuename1 = valueName;
                record.cbType1 = type;
                record.datavalue1 = data1;
                record.deleteUncheckedValue = delete.ToString();
                record.regKeyPath2 = delete ? "" : Harness.TestKey;
                record.valuename2 = delete ? "" : valueName;
                record.cbType2 = delete ? "" : type;
                record.datavalue2 = data2;
            });
        }

        static void Button(string id, string command)
        {
            // A button's FilePath holds its command, such as {CheckBox1}/r for a restore or a
            // program path to run.
            Harness.Add("Button", id, 20, 100, record => record.FilePath = command);
        }

        static CheckBox[] Boxes(Form1 main)
        {
            return Harness.Get<CheckBox[]>(main, "CheckBoxArray");
        }

        /// <summary>
        /// A click on a check box of the finished tool, as the user gives it.
        /// </summary>
        static void Click(Form1 main, Control ctrl)
        {
            // InvokeOnClick goes through the same click handling as a user's click, which toggles
            // the box.
            Harness.Call(main, "InvokeOnClick", ctrl, EventArgs.Empty);
        }

        static void Apply(Form1 main)
        {
            Harness.Get<Button>(main, "BtnApply").PerformClick();
        }

        [Fact]
        public void ControlsShowTheRegistry()
        {
            using (Harness run = new Harness())
            {
                // Enabled is 1, so only a box whose checked data is 1 shows checked.
                Registry.SetValue(Harness.TestKey, "Enabled", 1, RegistryValueKind.DWord);
                Registry.SetValue(Harness.TestKey, "Name", "Hello");
                Registry.CurrentUser.CreateSubKey(@"Software\TweakerIDETest\Sub").Close();
                run.Template(true);
                CheckBox("CheckBox1", "Enabled", "DWORD", "1", "0", false);
                // Checked data 2 differs from the stored 1, so this box shows unchecked.
                CheckBox("CheckBox2", "Enabled", "DWORD", "2", "0", false);
                // The Missing value does not exist, so the box shows unchecked.
                CheckBox("CheckBox3", "Missing", "String", "", "", true);
                Harness.Add("CheckBox", "CheckBox4", 20, 60, record =>
                {
                    record.regKeyPath1 = Harness.TestKey + @"\Sub";
                    // The fourth box names the default value of the Sub subkey created above.
                    record.valuename1 = "(default)";
                });
                Harness.Add("TextBox", "TextBox1", 20, 80, record =>
                {
                    record.regKeyPath1 = Harness.TestKey;
                    record.valuename1 = "Name";
                });
                bool[] checks = null;
                TextBox text = null;
                run.RunForm(main =>
                {
                    checks = Boxes(main).Select(box => box.Checked).ToArray();
                    text = Harness.Get<TextBox[]>(main, "TextBoxArray")[0];
                    return true;
                });

                // Boxes 1 and 4 show checked; box 2 fails on its data and box 3 on its missing
                // value.
                Assert.Equal(new[] { true, false, false, true }, checks);
                Assert.Equal("Hello", text.Text);
                // The text box shows the value's text, and its Tag holds "0".
                Assert.Equal("0", text.Tag);
            }
        }

        [Fact]
        public void ApplyWritesCheckedAndUncheckedValuesDeletesAndText()
        {
            using (Harness run = new Harness())
            {
                // Starting values put boxes 1 and 4 unchecked and boxes 2 and 3 checked, so one
                // click on each flips every state.
                Registry.SetValue(Harness.TestKey, "Enabled", 0, RegistryValueKind.DWord);
                Registry.SetValue(Harness.TestKey, "Flag", "on");
                Registry.SetValue(Harness.TestKey, "Old", "x");
                run.Template(true);
                CheckBox("CheckBox1", "Enabled", "DWORD", "1", "0", false);
                CheckBox("CheckBox2", "Flag", "String", "on", "off", false);
                CheckBox("CheckBox3", "Old", "String", "x", "", true);
                CheckBox("CheckBox4", "(default)", "String", "on", "off", false);
                // The {app.path} in data is replaced by the program's folder when written.
                CheckBox("CheckBox5", "Tool", "String", @"{app.path}\tool.exe", "", true);
                Harness.Add("TextBox", "TextBox1", 20, 80, record =>
                {
                    record.regKeyPath1 = Harness.TestKey;
                    record.valuename1 = "Name";
                });
                bool toolShown = false;
                run.RunForm(main =>
                {
                    // Each box is clicked once, flipping its state before Apply writes.
                    foreach (CheckBox box in Boxes(main)) Click(main, box);
                    Harness.Get<TextBox[]>(main, "TextBoxArray")[0].Text = "World";
                    Apply(main);
                    // After Apply the fifth box is checked, since the registry now holds its data.
                    toolShown = Boxes(main)[4].Checked;
                    return true;
                });

                Assert.Contains("Settings has been saved", run.Shown);
                // Box 1 became checked and wrote 1, and box 2 became unchecked and wrote off.
                Assert.Equal(1, Harness.Value("Enabled"));
                Assert.Equal("off", Harness.Value("Flag"));
                // Box 3 became unchecked with delete set, so Old is removed.
                Assert.Null(Harness.Value("Old"));
                Assert.Equal("World", Harness.Value("Name"));
                // Box 4 became checked and wrote on to the key's default value, read here by an
                // empty name.
                Assert.Equal("on", Harness.Value(""));
                // With the program's folder as the base directory, {app.path}\tool.exe is stored
                // as that folder plus tool.exe.
                Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + "tool.exe", Harness.Value("Tool"));
                Assert.True(toolShown);
            }
        }

        [Fact]
        public void RestoreButtonPutsBackWhatWasThereBeforeTheFirstStart()
        {
            using (Harness run = new Harness())
            {
                // Values set before the tool first starts are what restore must bring back:
                // Enabled 7, the key's default "orig" and the subkey's default "text".
                Registry.SetValue(Harness.TestKey, "Enabled", 7, RegistryValueKind.DWord);
                Registry.SetValue(Harness.TestKey, "", "orig");
                Registry.SetValue(Harness.TestKey + @"\Sub", "", "text");
                run.Template(true);
                CheckBox("CheckBox1", "Enabled", "DWORD", "1", "0", false);
                CheckBox("CheckBox2", "New", "String", "yes", "", true);
                CheckBox("CheckBox3", "(default)", "String", "on", "off", false);
                Harness.Add("TextBox", "TextBox1", 20, 80, record =>
                {
                    record.regKeyPath1 = Harness.TestKey + @"\Sub";
                    record.valuename1 = "(default)";
                });
                // Each button restores one control's values through /r.
                Button("Button1", "{CheckBox1}/r");
                Button("Button2", "{CheckBox2}/r");
                Button("Button3", "{CheckBox3}/r");
                Button("Button4", "{TextBox1}/r");
                bool[] checks = null;
                run.RunForm(main =>
                {
                    foreach (CheckBox box in Boxes(main)) Click(main, box);
                    Harness.Get<TextBox[]>(main, "TextBoxArray")[0].Text = "typed";
                    Apply(main);
                    // Apply wrote the new values before the restores run.
                    Assert.Equal("yes", Harness.Value("New"));
                    Assert.Equal("typed", Registry.GetValue(Harness.TestKey + @"\Sub", "", null));
                    // A value added to the text box's key since the first start is no part of it.
                    Registry.SetValue(Harness.TestKey + @"\Sub", "Later", "x");
                    // Presses the four restore buttons in order.
                    foreach (Button button in Harness.Get<Button[]>(main, "ButtonArray")) button.PerformClick();
                    checks = Boxes(main).Select(box => box.Checked).ToArray();
                    return true;
                });

                // Enabled is back at 7, and New, which did not exist before the first start, is
                // removed.
                Assert.Equal(7, Harness.Value("Enabled"));
                Assert.Null(Harness.Value("New"));
                Assert.Equal("orig", Harness.Value(""));
                Assert.Equal("text", Registry.GetValue(Harness.TestKey + @"\Sub", "", null));
                Assert.Equal("x", Registry.GetValue(Harness.TestKey + @"\Sub", "Later", null));
                // Restored values match no box's checked data, so all three boxes show unchecked.
                Assert.Equal(new[] { false, false, false }, checks);
            }
        }

        [Fact]
        public void DeleteOnUncheckUnderAProtectedRootIsRefused()
        {
            // A branch of SYSTEM, and the exact software key of the system's maker.
            foreach (string Protected in new[] { @"HKEY_LOCAL_MACHINE\SYSTEM\TweakerIDETest", @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft" })
            {
                using (Harness run = new Harness())
                {
                    try
                    {
                        // The value exists and equals the box's checked data, so the box starts
                        // checked and one click unchecks it.
                        Registry.SetValue(Protected, "TweakerIDEKept", "1");
                        run.Template(true);
                        Harness.Add("CheckBox", "CheckBox1", 20, 20, record =>
                        {
                            record.regKeyPath1 = Protected;
                            record.valuename1 = "TweakerIDEKept";
                            record.datavalue1 = "1";
                            // Unchecking asks to delete the value, which is refused under these
                            // roots.
                            record.deleteUncheckedValue = "True";
                        });
                        run.RunForm(main =>
                        {
                            Click(main, Boxes(main)[0]);
                            Apply(main);
                            return true;
                        });

                        // A refusal message is shown and the value keeps its data.
                        Assert.Contains("THIS FUNCTION IS PROHIBITED", run.Shown);
                        Assert.Equal("1", Registry.GetValue(Protected, "TweakerIDEKept", null));
                    }
                    finally
                    {
                        // Removes the test branch and value, whether or not the asserts held.
                        Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\TweakerIDETest", false);
                        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft", true))
                        {
                            if (key != null) key.DeleteValue("TweakerIDEKept", false);
                        }
                    }
                }
            }
        }

        [Fact]
        public void EndOfAPreviewPutsBackWhatThePreviewChanged()
        {
            using (Harness run = new Harness())
            {
                Registry.SetValue(Harness.TestKey, "Enabled", 0, RegistryValueKind.DWord);
                run.Template(true);
                SavetoXML form = Harness.Form0();
                // Marks the form record as a preview and writes it back before the controls are
                // added.
                form.ViewOnly = true;
                form.EditValue("Controls.xml", "Build");
                CheckBox("CheckBox1", "Enabled", "DWORD", "1", "0", false);
                CheckBox("CheckBox2", "New", "String", "yes", "", true);
                run.RunForm(main =>
                {
                    foreach (CheckBox box in Boxes(main)) Click(main, box);
                    Apply(main);
                    Assert.Equal(1, Harness.Value("Enabled"));
                    // Calls the preview's exit handler directly, as when the preview process ends.
                    Harness.Call(main, "ObjShow_Exited", null, EventArgs.Empty);
                    return true;
                });

                // Enabled goes back from 1 to 0 and the added New value is removed.
                Assert.Equal(0, Harness.Value("Enabled"));
                Assert.Null(Harness.Value("New"));
                // The key under RegDevelop\Default\View is gone after the preview ends.
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\RegDevelop\Default\View"));
                form = Harness.Form0();
                // The record's preview flags are cleared.
                Assert.False(form.Build);
                Assert.False(form.ViewOnly);
            }
        }

        [Fact]
        public void CommandButtonsRunWithoutAnError()
        {
            using (Harness run = new Harness())
            {
                run.Template(true);
                Button("Button1", "{monitoroff}/c");
                Button("Button2", "{opencd}/c");
                Button("Button3", "{closecd}/c");
                // A program path in quotes, alone, and a program with a quoted argument.
                string script = Path.Combine(run.Folder, "my tools", "run.sh");
                Directory.CreateDirectory(Path.GetDirectoryName(script));
                // The script appends a line to ran.txt, so each run that starts shows as one more
                // line.
                File.WriteAllText(script, "#!/bin/sh\necho ran >> \"" + run.Folder + "/ran.txt\"\n");
                Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
                Button("Button4", "\"" + script + "\"");
                Button("Button5", "/bin/sh \"" + script + "\"");
                string ran = Path.Combine(run.Folder, "ran.txt");
                int before = -1;
                // Waiting steps give up after ten seconds, so a run that never starts cannot stall
                // the test.
                DateTime until = DateTime.Now.AddSeconds(10);
                run.RunForm(main =>
                {
                    // Takes the message count before any button is pressed, so any error message
                    // shown later adds to it.
                    before = run.Shown.Count;
                    // Presses the three /c commands and the quoted script path.
                    foreach (Button button in Harness.Get<Button[]>(main, "ButtonArray").Take(4)) button.PerformClick();
                    return true;
                }, main => File.Exists(ran) || DateTime.Now > until, main =>
                {
                    // The fifth button runs only after the fourth wrote its line, so exactly two
                    // lines are expected in order.
                    Harness.Get<Button[]>(main, "ButtonArray")[4].PerformClick();
                    return true;
                }, main => File.ReadAllLines(ran).Length == 2 || DateTime.Now > until);

                // No message was shown while the buttons ran, and both script runs wrote their
                // line.
                Assert.Equal(before, run.Shown.Count);
                Assert.Equal(new[] { "ran", "ran" }, File.ReadAllLines(ran));
            }
        }
    }
}
