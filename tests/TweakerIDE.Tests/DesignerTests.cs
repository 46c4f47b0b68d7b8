/*
 * Drives the designer's main form through the test harness and checks what each edit leaves in the
 * saved control records, the registry or the form's own controls. Each test starts a harness, lays
 * out a designer template, adds records, then runs steps on the live form through RunForm. A step
 * that returns false (until its pointer process has exited, for instance) is tried again before
 * the next one runs, so real pointer drags can finish. Assertions that read the form run after
 * RunForm returns, from values the steps copied out. The helpers at the top select, edit and
 * locate controls by the names the form uses.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TweakerIDE.Tests
{
    public class DesignerTests
    {
        /// <summary>
        /// The design page that holds the added controls; the tests look controls up on it by name.
        /// </summary>
        static Panel Page(Form1 main)
        {
            return Harness.Get<Panel>(main, "panel1");
        }

        /// <summary>
        /// A drag with a zero offset selects the control without moving it, so the recorded place
        /// stays as it was.
        /// </summary>
        static void Select(Form1 main, string name)
        {
            Harness.Drag(main, Page(main).Controls[name], 0, 0);
        }

        /// <summary>
        /// Runs the grid's change handler by hand after a property object is set in code, because
        /// setting it from code does not raise the grid's event.
        /// </summary>
        static void GridEdit(Form1 main)
        {
            Harness.Call(main, "PropGrid_PropertyValueChanged", null, null);
        }

        /// <summary>
        /// Centre of a tool button in screen coordinates, where a real pointer press lands on it.
        /// </summary>
        static Point OnScreen(ToolStrip strip, string item)
        {
            Rectangle bounds = strip.Items[item].Bounds;
            return strip.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
        }

        [Fact]
        public void EachTypeIsAddedFromItsToolButtonByClickOrDrag()
        {
            using (Harness run = new Harness())
            {
                // Passing false lays out a template for the designer; the finished-tool tests pass
                // true instead.
                run.Template(false);
                Process pointer = null;
                // Counts the added controls that were not both selected and first in the page's
                // Controls, which is the front of its z-order.
                int behind = 0;
                run.RunForm(main =>
                {
                    ToolStrip strip = Harness.Get<ToolStrip>(main, "toolStrip1");
                    foreach (string tool in new[] { "tsbAddTextBox", "tsbAddPictureBox", "tsbAddLabel" })
                    {
                        strip.Items[tool].PerformClick();
                        // After each click the new control should be the selected object and sit
                        // at index 0 of the page's Controls.
                        if (Page(main).Controls[0] != Harness.Get<Control>(main, "SelectedObj")) behind++;
                    }
                    Point button = OnScreen(strip, "tsbAddButton");
                    // Equal start and end points make the pointer a plain click on the Button
                    // tool, not a drag.
                    pointer = Harness.Pointer(button, button);
                    return true;
                }, main =>
                {
                    // Waits for the click's pointer process to exit, so the two pointer actions do
                    // not overlap.
                    if (!pointer.HasExited) return false;
                    // Drags from the CheckBox tool and drops at (200,150) on the page.
                    pointer = Harness.Pointer(OnScreen(Harness.Get<ToolStrip>(main, "toolStrip1"), "tsbAddCheckBox"), Page(main).PointToScreen(new Point(200, 150)));
                    return true;
                }, main => pointer.HasExited && Page(main).Controls.ContainsKey("CheckBox1"));

                // Controls.xml has to hold a record for all five controls, the three clicked, the
                // one added by a real click and the dropped one.
                SavetoXML records = new SavetoXML();
                foreach (string id in new[] { "TextBox1", "PictureBox1", "Label1", "Button1", "CheckBox1" })
                {
                    Assert.True(records.Exists("Controls.xml", id), id);
                }
                Assert.Equal(0, behind);
                SavetoXML dropped = Harness.Record("CheckBox1");
                // A drop at page point (200,150) is recorded at (165,130), an offset of 35 by 20.
                Assert.Equal(new Point(165, 130), new Point(dropped.LocationX, dropped.LocationY));
                // A check box added this way starts with String as its first value type.
                Assert.Equal("String", dropped.cbType1);
            }
        }

        [Fact]
        public void NewControlTakesTheFirstFreeNumber()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                // TextBox1 and TextBox3 exist, so number 2 is the lowest one free.
                Harness.Add("TextBox", "TextBox1", 10, 10, null);
                Harness.Add("TextBox", "TextBox3", 10, 40, null);
                Control added = null;
                run.RunForm(main =>
                {
                    Harness.Get<ToolStrip>(main, "toolStrip1").Items["tsbAddTextBox"].PerformClick();
                    added = Harness.Get<Control>(main, "SelectedObj");
                    return true;
                });

                // The new control takes the gap's number both in its name and in its Tag, and its
                // record starts at x 35.
                Assert.Equal("TextBox2", added.Name);
                Assert.Equal("2", added.Tag);
                Assert.Equal(35, Harness.Record("TextBox2").LocationX);
            }
        }

        [Fact]
        public void SelectedControlNudgedWithArrowKeysKeepsItsPlaceAfterSave()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("Button", "Button1", 20, 20, null);
                run.RunForm(main =>
                {
                    Select(main, "Button1");
                    // Each arrow press moves the selected control by one pixel: two Rights and a
                    // Down take (20,20) to (22,21).
                    Harness.Key(main, Keys.Right);
                    Harness.Key(main, Keys.Right);
                    Harness.Key(main, Keys.Down);
                    Harness.Get<ToolStrip>(main, "toolStrip1").Items["saveToolStripButton"].PerformClick();
                    return true;
                });

                SavetoXML record = Harness.Record("Button1");
                // The nudged place is what the save writes to the record.
                Assert.Equal(new Point(22, 21), new Point(record.LocationX, record.LocationY));
            }
        }

        [Fact]
        public void DraggedControlKeepsItsPlaceWithoutSave()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("Label", "Label1", 30, 30, null);
                string shownPlace = null;
                run.RunForm(main =>
                {
                    // Drags Label1 by 40 to the right and 20 down, from (30,30) to (70,50).
                    Harness.Drag(main, Page(main).Controls["Label1"], 40, 20);
                    // The status item shows the new place as "x,y" right after the drag.
                    shownPlace = Harness.Get<ToolStripItem>(main, "tsbLoc").Text;
                    return true;
                });

                SavetoXML record = Harness.Record("Label1");
                // The record holds the new place though the test never presses save.
                Assert.Equal(new Point(70, 50), new Point(record.LocationX, record.LocationY));
                Assert.Equal("70,50", shownPlace);
            }
        }

        [Fact]
        public void ButtonResizedByItsRightHandleStaysSelected()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("Button", "Button1", 20, 20, null);
                Process pointer = null;
                object selected = null;
                run.RunForm(main =>
                {
                    Select(main, "Button1");
                    // A real press a little right of the button's right edge and a 26-pixel drag
                    // to the right grabs its resize handle rather than the page.
                    pointer = Harness.Pointer(Page(main).PointToScreen(new Point(124, 32)), Page(main).PointToScreen(new Point(150, 32)));
                    return true;
                }, main =>
                {
                    if (!pointer.HasExited) return false;
                    selected = Harness.Get<object>(main, "SelectedObj");
                    Harness.Get<ToolStrip>(main, "toolStrip1").Items["saveToolStripButton"].PerformClick();
                    return true;
                });

                Assert.Equal("Button1", ((Control)selected).Name);
                // After the 26-pixel drag and a save, the record holds width 127.
                Assert.Equal(127, Harness.Record("Button1").Width);
            }
        }

        [Fact]
        public void CtrlClickSelectsSeveralThatMoveTogetherUntilEscape()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("Button", "Button1", 20, 20, null);
                Harness.Add("Button", "Button2", 20, 60, null);
                Control first = null;
                Control second = null;
                run.RunForm(main =>
                {
                    first = Page(main).Controls["Button1"];
                    second = Page(main).Controls["Button2"];
                    Select(main, "Button1");
                    // Holding Ctrl while Button2 is pressed and released adds it to the selection
                    // that already holds Button1.
                    Harness.Call(main, "AllControls_KeyDown", first, new KeyEventArgs(Keys.ControlKey | Keys.Control));
                    Harness.Call(main, "AllControls_MouseDown", second, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    Harness.Call(main, "AllControls_MouseUp", second, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    Harness.Call(main, "AllControls_KeyUp", second, new KeyEventArgs(Keys.ControlKey));
                    Harness.Key(main, Keys.Right);
                    // One Right moves both buttons from 20 to 21 together, and the added one is
                    // marked by a gray background.
                    Assert.Equal(new[] { 21, 21 }, new[] { first.Left, second.Left });
                    Assert.Equal(Color.Gray, second.BackColor);
                    // Escape clears the multiple selection.
                    Harness.Call(main, "AllControls_KeyDown", second, new KeyEventArgs(Keys.Escape));
                    // This Right press must move neither button, as nothing is selected after
                    // Escape.
                    Harness.Key(main, Keys.Right);
                    return true;
                });

                // Both buttons are still at 21, so the second Right did nothing.
                Assert.Equal(new[] { 21, 21 }, new[] { first.Left, second.Left });
                // Each button keeps its own Tag, "0" and "1", through selection and clearing.
                Assert.Equal(new object[] { "0", "1" }, new[] { first.Tag.ToString(), second.Tag.ToString() });
                Assert.NotEqual(Color.Gray, second.BackColor);
            }
        }

        [Fact]
        public void CheckBoxEditedInTheGridIsRecordedWithItsValueType()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("CheckBox", "CheckBox1", 20, 20, null);
                string notice = null;
                run.RunForm(main =>
                {
                    Select(main, "CheckBox1");
                    ChkControlProperties grid = Harness.Get<ChkControlProperties>(main, "CProp");
                    // Each grid field is set in turn with a change handled after each, as a user
                    // would edit row by row.
                    grid.RegKeyPath1 = Harness.TestKey;
                    GridEdit(main);
                    grid.Value_Name1 = "Enabled";
                    GridEdit(main);
                    grid.ValueData1 = "1";
                    GridEdit(main);
                    // The test key has no Enabled value, so the notice after the data edit reports
                    // the value as missing.
                    notice = Harness.Get<Label>(main, "lblNotice").Text;
                    // Ampersand and angle brackets check that XML special characters in a caption
                    // come back unchanged from the file.
                    grid.Caption = "Tom & <Jerry>";
                    GridEdit(main);
                    return true;
                });

                SavetoXML record = Harness.Record("CheckBox1");
                // The first value set takes the edited key, name and data with DWORD as its type.
                Assert.Equal(new[] { Harness.TestKey, "DWORD", "Enabled", "1" }, new[] { record.regKeyPath1, record.cbType1, record.valuename1, record.datavalue1 });
                // The unchecked set is filled with the same key, name and type and data "0",
                // though the test never edits it.
                Assert.Equal(new[] { Harness.TestKey, "DWORD", "Enabled", "0" }, new[] { record.regKeyPath2, record.cbType2, record.valuename2, record.datavalue2 });
                Assert.Equal("SubKey and Value Name doesn't exist", notice);
                Assert.Equal("Tom & <Jerry>", record.strName);
            }
        }

        [Fact]
        public void PictureImageAndStyleAreSetThroughTheirGridRows()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("PictureBox", "PictureBox1", 20, 20, null);
                // Creates the Img value before the edit, so the notice reports that it exists.
                Microsoft.Win32.Registry.SetValue(Harness.TestKey, "Img", "pic.png");
                string notice = null;
                run.RunForm(main =>
                {
                    Select(main, "PictureBox1");
                    PicControlProperties picture = Harness.Get<PicControlProperties>(main, "PBprop");
                    picture.RegPath = Harness.TestKey;
                    picture.ValueName = "Img";
                    GridEdit(main);
                    notice = Harness.Get<Label>(main, "lblNotice").Text;
                    PropertyGrid grid = Harness.Get<PropertyGrid>(main, "PropGrid");
                    // Climbs from the selected row to the grid's root, so the loops below reach
                    // every category and its rows.
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    foreach (GridItem category in root.GridItems)
                    {
                        foreach (GridItem row in category.GridItems)
                        {
                            // Sets the two rows through their property descriptors on the grid's
                            // selected object, as an edit in the grid would.
                            if (row.Label == "Image") row.PropertyDescriptor.SetValue(grid.SelectedObject, "pic.png");
                            if (row.Label == "PictureBoxStyle") row.PropertyDescriptor.SetValue(grid.SelectedObject, "View and Set");
                        }
                    }
                    GridEdit(main);
                    return true;
                });

                SavetoXML record = Harness.Record("PictureBox1");
                Assert.Equal(new[] { "pic.png", "View and Set" }, new[] { record.FilePath, record.PictureBoxStyle });
                // The notice comes from the path and value name edit, read before the Image and
                // style rows are set.
                Assert.Equal("Value Name Exists", notice);
            }
        }

        [Fact]
        public void PageSelectedByAClickTakesCaptionAndSizeFromTheGrid()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("Button", "Button1", 20, 20, null);
                object selected = "";
                int width = 0;
                SavetoXML form = null;
                int[] small = null;
                run.RunForm(main =>
                {
                    Select(main, "Button1");
                    // A click on the page itself, with the main form as sender, clears the control
                    // selection.
                    Harness.Call(main, "panel1_Click", main, EventArgs.Empty);
                    selected = Harness.Get<object>(main, "SelectedObj");
                    TabControlProperties page = Harness.Get<TabControlProperties>(main, "Tabprop");
                    page.Name = "Tweaks";
                    page.Height = 300;
                    page.Width = 420;
                    GridEdit(main);
                    TabControl tab = Harness.Get<TabControl>(main, "tabControl1");
                    width = tab.Width;
                    form = Harness.Form0();
                    // A height below the page's least is raised to it, on the page and in the file.
                    page.Height = 100;
                    GridEdit(main);
                    small = new[] { tab.Height, Harness.Form0().Height };
                    return true;
                });

                // The page click left no control selected.
                Assert.Null(selected);
                Assert.Equal(420, width);
                Assert.Equal("Tweaks", form.TabCaption);
                Assert.Equal(new[] { 300, 420 }, new[] { form.Height, form.Width });
                // A height of 100 is raised to 260, both on the tab control and in the form
                // record.
                Assert.Equal(new[] { 260, 260 }, small);
            }
        }

        [Fact]
        public void PreviewThatCannotStartLeavesTheDesignerOpenForEdits()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                bool[] enabled = null;
                run.RunForm(main =>
                {
                    // The test host's own name is no program, so the preview's start fails.
                    Harness.Get<ToolStrip>(main, "toolStrip1").Items["tsbView"].PerformClick();
                    // Reads whether the tool strip, grid and tab control are enabled after the
                    // failed start.
                    enabled = new[] { Harness.Get<ToolStrip>(main, "toolStrip1").Enabled, Harness.Get<PropertyGrid>(main, "PropGrid").Enabled, Harness.Get<TabControl>(main, "tabControl1").Enabled };
                    return true;
                });

                // All three stay enabled, so the designer can still be edited.
                Assert.Equal(new[] { true, true, true }, enabled);
                SavetoXML form = Harness.Form0();
                // The form record's preview flags are cleared again after the failed start.
                Assert.False(form.Build);
                Assert.False(form.ViewOnly);
            }
        }

        [Fact]
        public void DesignerClosedDuringAPreviewEndsIt()
        {
            // The preview starts the program's own file, here the test host's name: a stand-in
            // that waits, as a preview window does until it is closed.
            string preview = AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.FriendlyName;
            // A shell script that sleeps 60 seconds keeps the preview process running long past
            // the test.
            System.IO.File.WriteAllText(preview, "#!/bin/sh\nexec sleep 60\n");
            // Marks the script executable, so the preview can start it as a program.
            Process.Start("chmod", "+x \"" + preview + "\"").WaitForExit();
            try
            {
                using (Harness run = new Harness())
                {
                    run.Template(false);
                    Process started = null;
                    run.RunForm(main =>
                    {
                        Harness.Get<ToolStrip>(main, "toolStrip1").Items["tsbView"].PerformClick();
                        started = Harness.Get<Process>(main, "ObjShow");
                        return true;
                    });

                    // The preview would sleep 60 seconds, so ending within 5 seconds of the
                    // designer closing shows the close ended it.
                    Assert.True(started.WaitForExit(5000));
                    SavetoXML form = Harness.Form0();
                    Assert.False(form.Build);
                    Assert.False(form.ViewOnly);
                }
            }
            finally
            {
                // Removes the script, whether or not the asserts held, so later tests do not start
                // it.
                System.IO.File.Delete(preview);
            }
        }

        [Fact]
        public void AuthorAndProgramNameAreTakenOnlyOnce()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                run.RunForm(main =>
                {
                    TabControlProperties page = Harness.Get<TabControlProperties>(main, "Tabprop");
                    // Author and program name are each given once, then both again with other
                    // values in a single edit.
                    page.Author = "Ann";
                    GridEdit(main);
                    page.ProgName = "Tweaks";
                    GridEdit(main);
                    page.Author = "Bob";
                    page.ProgName = "Other";
                    GridEdit(main);
                    return true;
                });

                SavetoXML form = Harness.Form0();
                // Both are stored encrypted with the form's ProgramGuid and decrypt to the first
                // values, Ann and Tweaks.
                Assert.Equal("Ann", EncDec.Decrypt(form.Author, form.ProgramGuid));
                Assert.Equal("Tweaks", EncDec.Decrypt(form.ProgramName, form.ProgramGuid));
            }
        }

        [Fact]
        public void ControlIsDeletedAfterYes()
        {
            using (Harness run = new Harness())
            {
                run.Template(false);
                Harness.Add("PictureBox", "PictureBox1", 20, 20, null);
                // Answers Yes to the license prompt and to the deletion question, and No to any
                // other prompt.
                run.Answer = text => text.Contains("License Agreement") || text.Contains("deleted permanently") ? "Yes" : "No";
                bool onPage = true;
                run.RunForm(main =>
                {
                    Select(main, "PictureBox1");
                    Harness.Get<ToolStrip>(main, "toolStrip1").Items["tsbDelete"].PerformClick();
                    return true;
                }, main =>
                {
                    // Reads the page in a later step, after the deletion has been handled.
                    onPage = Page(main).Controls.ContainsKey("PictureBox1");
                    return true;
                });

                // The deletion question was shown, the control left the page and its record is
                // gone from Controls.xml.
                Assert.Contains(run.Shown, text => text.Contains("deleted permanently"));
                Assert.False(onPage);
                Assert.False(new SavetoXML().Exists("Controls.xml", "PictureBox1"));
            }
        }
    }
}
