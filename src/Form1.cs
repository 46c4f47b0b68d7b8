/*
 * Runs either as a designer or as the finished tool, and Form1_Load picks the mode from LoadBuild.
 * When LoadBuild is false, controls are laid out on the page and edited through property objects
 * in a grid. When it is true, the saved controls are shown, filled from the registry and made to
 * act on click. Each handler reads one control's settings from Controls.xml through a fresh
 * SavetoXML, whose Info call takes a control name (Form0 for the page); EditValue or
 * UpdateControlSettingstoXML writes changes back. Per-tool registry values live under
 * HKEY_CURRENT_USER in a key named by the program guid, and LoadControls must fill the control
 * arrays before ReadRegState or a click handler indexes them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.Text.RegularExpressions;

namespace TweakerIDE
{
    public partial class Form1 : Form
    {
        // The control on the page that is selected; null while the page itself is selected.
        object SelectedObj;
        /// <summary>
        /// These are the property objects for the grid: one per control kind, plus Tabprop for the
        /// page itself. PropGrid_PropertyValueChanged reads and corrects the object matching
        /// SelectedObj before the settings are saved.
        /// </summary>
        ChkControlProperties CProp = new ChkControlProperties();
        txtControlProperties TxtProp = new txtControlProperties();
        TabControlProperties Tabprop = new TabControlProperties();
        BtnControlProperties BtnProp = new BtnControlProperties();
        LblControlProperties LblProp = new LblControlProperties();
        PicControlProperties PBprop = new PicControlProperties();
        // Filled by LoadControls in build mode, one slot per record in Controls.xml order.
        CheckBox[] CheckBoxArray;
        /// <summary>
        /// A picture box's Tag is parsed as its index in PictureBoxArray, and ReadRegState sets
        /// each text box's Tag to its index. Tags and array slots therefore follow the same order.
        /// </summary>
        Button[] ButtonArray;
        TextBox[] TextBoxArray;
        Label[] LabelArray;
        PictureBox[] PictureBoxArray;
        /// <summary>
        /// DragStarted and cStartResize decide in AllControls_MouseMove whether a mouse move drags
        /// the selected control. MultiSelectForDrag skips that single-control move, and CrossLine
        /// picks DrawLinesBox over TrackingCoor.
        /// </summary>
        bool blmainForm, CrossLine, MultiSelectForDrag, DragStarted, cStartResize;
        bool cResizeR, cResizeL, cResizeT, cResizeB, cResizeBR;
        /// <summary>
        /// PropChanged and PropChanged2 are set by PropGrid_PropertyValueChanged and, while true,
        /// stop its (default)-key and data-type corrections from running again. With no control
        /// selected, blmainForm must be true for the page's settings to be checked.
        /// </summary>
        bool ChangesMade, AllClear, TabResize, CtrlPress, PropGridClick, PropChanged, PropChanged2;
        bool DragSuccess, DragToolBar, MultiDragDown, blHideRectHandle, blMultiHandlesRemove;
        /// <summary>
        /// posx and posy are the new top-left corner computed during a drag. PrevPointx and
        /// PrevPointy are subtracted from the cursor position, so the point where the control was
        /// grabbed stays under the cursor.
        /// </summary>
        int posx, posy, PrevPointx, PrevPointy;
        int PrevRectHandleX, PrevRectHandleY, PrevRectHandleW, PrevRectHandleH;
        /// <summary>
        /// sAuthor and sProg hold the author and program name after EncDec.Decrypt in Form1_Load.
        /// tsbBuild_Click refuses to build while the author reads "invalid", in any case and with
        /// any surrounding spaces.
        /// </summary>
        string StrCoor = "", RegData, sAuthor, sProg;

        public Form1()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Finishes a design. It stops while the author name is the placeholder, runs the save
        /// button's handler when that button is enabled, asks for confirmation and calls
        /// BuildState(true). It then starts a new process of this same executable (base directory
        /// plus the domain's friendly name, the exe file name by default) and closes this one. A
        /// failed start is shown, but the form still closes.
        /// </summary>
        private void tsbBuild_Click(object sender, EventArgs e)
        {
            SavetoXML s = new SavetoXML();
            s.Info("Controls.xml", "Form0");
            if (sAuthor.Trim().ToLower() == "invalid")
            {
                MessageBox.Show("Please change and enter your name in the Form property.", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else
            {
                if (saveToolStripButton.Enabled)
                {
                    this.saveToolStripButton_Click_1(sender, EventArgs.Empty);
                }
                if (MessageBox.Show("Use this Button if you are finished editing or creating the tool.\r\n\r\nIf not, Please Click the Start button to Debug or check.\r\n\r\nDo you want to continue?", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No) return;
                BuildState(true);
                // DoEvents handles queued window messages, such as repaints, before the
                // half-second pause and the next dialog.
                Application.DoEvents();
                Thread.Sleep(500);
                MessageBox.Show("Congratulations! If you like to share the application to others, copy and add to zip the Two Files: RegDevelop.exe and Controls.xml\r\n\r\nYou can rename Regdevelop.exe to any name that you want.\r\n\r\nEnjoy!", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.FriendlyName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                this.Close();
            }
        }

        /// <summary>
        /// Shared click handler for the tool's buttons and picture boxes in build mode; each reads
        /// its own Controls.xml record by control name. For a button, FilePath is the action: a
        /// function-key word, a braced command or a program to run. For a picture box, it either
        /// replaces the image file or writes the chosen file's path into the registry.
        /// </summary>
        private void ButtonArray_Click(object sender, System.EventArgs e)
        {

            SavetoXML s;
            if (sender is Button)
            {
                s = new SavetoXML();
                Button ClickedButton = (Button)sender;
                s.Info("Controls.xml", ClickedButton.Name);
                try
                {
                    // F12, F10 and F2 are sent as Ctrl plus that key through SendKeys, which types
                    // into the active window. F5 only re-reads the registry into the controls. The
                    // text is trimmed and upper-cased first, so " f5 " also counts.
                    if (s.FilePath.Trim().ToUpper() == "F12")
                    {
                        SendKeys.Send("^{F12}");
                        return;
                    }
                    else if (s.FilePath.Trim().ToUpper() == "F10")
                    {
                        SendKeys.Send("^{F10}");
                        return;
                    }
                    else if (s.FilePath.Trim().ToUpper() == "F2")
                    {
                        SendKeys.Send("^{F2}");
                        return;
                    }
                    else if (s.FilePath.Trim().ToUpper() == "F5")
                    {
                        ReadRegState();
                        return;
                    }
                    else if ((s.FilePath.Substring(0, 1) == "{" && s.FilePath.IndexOf("}") > 1 && s.FilePath.ToLower().IndexOf("/r") > 3))
                    {
                        RestoreControlEntries(s.FilePath.Substring(1, s.FilePath.IndexOf("}") - 1));
                        this.ReadRegState();
                        return;
                    }
                    else if ((s.FilePath.Substring(0, 1) == "{") && s.FilePath.IndexOf("}") > 1 && s.FilePath.ToLower().IndexOf("/c") > 3)
                    {
                        LaunchCommand(s.FilePath.Substring(1, s.FilePath.IndexOf("}") - 1));
                        return;
                    }

                    // The text before the first space is the program and the rest, leading space
                    // included, is the arguments. "notepad.exe a.txt" gives FileName "notepad.exe"
                    // and Arguments " a.txt". Script and .reg names get an extra confirmation;
                    // IndexOf > 0 matches the extension anywhere after the first character of the
                    // name.
                    if (s.FilePath.IndexOf(" ") > 0)
                    {
                        ObjShow.StartInfo.FileName = s.FilePath.Substring(0, s.FilePath.IndexOf(" "));
                        if (ObjShow.StartInfo.FileName.ToLower().IndexOf(".bat") > 0 | ObjShow.StartInfo.FileName.ToLower().IndexOf(".cmd") > 0 | ObjShow.StartInfo.FileName.ToLower().IndexOf(".vbs") > 0 | ObjShow.StartInfo.FileName.ToLower().IndexOf(".reg") > 0)
                        {
                            if (MessageBox.Show("Extensions has been detected. You can choose NO and check the settings by pressing F12.\r\n\r\nDo you want to continue launching the file?", "Check First", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
                            {
                                return;
                            }
                        }
                        ObjShow.StartInfo.Arguments = s.FilePath.Substring(s.FilePath.IndexOf(" "));

                        // A quote at the very start means the program path was quoted, so the
                        // split at the first space above is replaced. This handles paths like
                        // "C:\My Tools\x.exe" -a. A quote further on belongs to the arguments.
                        int QuoteIndex = s.FilePath.IndexOf('"');

                        if (QuoteIndex == 0)
                        {
                            // The closing quote is searched from index 1. FileName is the path
                            // between the quotes. Arguments start right past the closing quote
                            // and, as above, keep their leading space; a quoted path alone has
                            // none.
                            QuoteIndex = s.FilePath.IndexOf('"', 1);
                            ObjShow.StartInfo.FileName = s.FilePath.Substring(1, QuoteIndex - 1);
                            ObjShow.StartInfo.Arguments = s.FilePath.Substring(QuoteIndex + 1);

                        }
                        // A confirmation is asked when " del " is found past the first character
                        // of the arguments.
                        if (ObjShow.StartInfo.Arguments.ToLower().IndexOf(" del ") > 0)
                        {
                            if (MessageBox.Show("Delete command has been detected. Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
                            {
                                return;
                            }
                        }

                    }
                    else
                    {
                        // With no space, the whole FilePath is taken as the program, and the same
                        // extension confirmation applies.
                        ObjShow.StartInfo.FileName = s.FilePath;
                        if (ObjShow.StartInfo.FileName.ToLower().IndexOf(".bat") > 0 | ObjShow.StartInfo.FileName.ToLower().IndexOf(".cmd") > 0 | ObjShow.StartInfo.FileName.ToLower().IndexOf(".vbs") > 0 | ObjShow.StartInfo.FileName.ToLower().IndexOf(".reg") > 0)
                        {
                            if (MessageBox.Show("Extensions has been detected. You can choose NO and check the settings by pressing F12.\r\n\r\nDo you want to continue launching the file?", "Check First", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
                            {
                                return;
                            }
                        }
                    }
                    // Only "Normal" and "Hidden" set a window style; any other text leaves
                    // StartInfo.WindowStyle as ObjShow already had it.
                    if (s.WindowStyle == "Normal")
                    {
                        ObjShow.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    }
                    else if (s.WindowStyle == "Hidden")
                    {
                        ObjShow.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    }
                    // SynchronizingObject makes ObjShow raise its Exited event on this form's UI
                    // thread, and EnableRaisingEvents is what lets Exited be raised at all. Start
                    // throws for a program it cannot find, and the catch shows the message.
                    ObjShow.SynchronizingObject = this;
                    ObjShow.EnableRaisingEvents = true;
                    ObjShow.Start();                    
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else if (sender is PictureBox)
            {
                // A new OpenFileDialog replaces the designer's one on each click, with bitmap,
                // JPEG and all-files filters.
                openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "Bitmap files (*.bmp)|*.bmp|Jpeg files (*.jpg)|*.jpg|All files (*.*)|*.*";
                PictureBox PicBox = (PictureBox)sender;
                s = new SavetoXML();
                s.Info("Controls.xml", PicBox.Name);

                // Anything happens only when the record's strID equals the picture box's name.
                if (s.strID == PicBox.Name)
                {
                    if (s.FilePath != "")
                    {
                        // With a file path, the image lives in that file, so the registry fields
                        // are blanked in s before it is written back at the end. Only the "View
                        // and Set" style lets the user replace the file, after a Yes/No question
                        // and the file dialog.
                        s.regKeyPath1 = "";
                        s.cbType1 = "";
                        s.valuename1 = "";
                        if (s.PictureBoxStyle == "View and Set")
                        {
                            if (MessageBox.Show("This will change and overwrite the settings. Do you want to proceed?", "Change and Set", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                            {


                                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                                {
                                    try
                                    {
                                        // The image location is cleared first so the box stops
                                        // showing the old file. The target's attributes are set to
                                        // Normal so a read-only file can be deleted, and then the
                                        // chosen file is copied over it.
                                        PictureBoxArray[int.Parse(PicBox.Tag.ToString())].ImageLocation = null;
                                        File.SetAttributes(s.FilePath, FileAttributes.Normal);
                                        File.Delete(s.FilePath);
                                        File.Copy(openFileDialog1.FileName, s.FilePath, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        // The error text decides the recovery. A missing target
                                        // file, for which SetAttributes throws, is simply copied;
                                        // a missing folder is created and the file copied into it.
                                        // Other errors are shown in full.
                                        if (ex.Message.ToLower().IndexOf("could not find file") > -1)
                                        {
                                            File.Copy(openFileDialog1.FileName, s.FilePath, true);
                                        }
                                        else if (ex.Message.ToLower().IndexOf("could not find a part of the path") > -1)
                                        {
                                            if (!Directory.Exists(Path.GetDirectoryName(s.FilePath)))
                                            {
                                                Directory.CreateDirectory(Path.GetDirectoryName(s.FilePath));
                                                File.Copy(openFileDialog1.FileName, s.FilePath, true);
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(ex.ToString());
                                        }
                                    }
                                    // This runs after the catch as well, so the box shows whatever
                                    // file ends up at the path.
                                    PictureBoxArray[int.Parse(PicBox.Tag.ToString())].ImageLocation = s.FilePath;
                                    PictureBoxArray[int.Parse(PicBox.Tag.ToString())].BackgroundImageLayout = ImageLayout.Stretch;
                                }
                            }
                        }
                    }
                    else if (s.FilePath == "")
                    {
                        // Without a file path but with a registry path, the chosen file's path is
                        // stored as a string value and the box shows that file. ReadRegState then
                        // refreshes every control. A failed write is shown and returns before the
                        // refresh and before the record is saved.
                        if (s.regKeyPath1.Trim() != "")
                        {
                            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                            {
                                try
                                {
                                    s.FilePath = "";
                                    Registry.SetValue(s.regKeyPath1, s.valuename1, openFileDialog1.FileName, RegistryValueKind.String);
                                    PicBox.ImageLocation = openFileDialog1.FileName;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.ToString());
                                    return;
                                }
                                ReadRegState();
                                MessageBox.Show("Registry Settings has been changed", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }

                    // Both picture box kinds reach this line, and s goes back to EditValue with
                    // the fields as changed above.
                    s.EditValue("Controls.xml", "PictureBox");
                }
            }
        }

        /// <summary>
        /// Hides the Apply button when every control on panel1 is a Button, Label or PictureBox.
        /// The first control of any other kind stops the loop with the flag false. With an empty
        /// panel the loop never runs and the flag stays false. The method only ever hides the
        /// button.
        /// </summary>
        private void ShowHideApplyButton()
        {
            bool NoApplyNeeded = false;
            foreach (Control item in this.panel1.Controls)
            {
                if (item is Button)
                {
                    NoApplyNeeded = true;
                }
                else if (item is Label)
                {
                    NoApplyNeeded = true;
                }
                else if (item is PictureBox)
                {
                    NoApplyNeeded = true;
                }
                else
                {
                    NoApplyNeeded = false;
                    break;
                }
            }

            if (NoApplyNeeded)
            {
                BtnApply.Visible = false;
            }


        }

        /// <summary>
        /// Shows the registry in the build-mode controls. A check box is checked when its value
        /// ("(default)" is the key's unnamed value) holds its checked data; with no data, when
        /// the key ("(default)") or the value exists. A text box shows its value's text, and a
        /// picture box its image file, or the image whose path its value holds. A DWORD shows and
        /// compares as its decimal text. Controls with no registry path are left as they are.
        /// </summary>
        private void ReadRegState()
        {
            SavetoXML ctl = new SavetoXML();
            // The loop bound is read from Controls.xml again on every pass. A key path of only
            // spaces skips the control and leaves its check state as it was.
            for (int i = 0; i < ctl.ControlsCount("Controls.xml", "CheckBox"); i++)
            {
                ctl.Info("Controls.xml", CheckBoxArray[i].Name);
                if (ctl.regKeyPath1.Trim() == "") continue;
                try
                {
                    // Registry.GetValue reads the key's unnamed value when the name is null. It
                    // returns null when the key is missing, and the null default when the value is
                    // missing.
                    string valuename = ctl.valuename1.ToLower() == "(default)" ? null : ctl.valuename1;
                    object data = Registry.GetValue(ctl.regKeyPath1, valuename, null);
                    if (ctl.datavalue1 != "")
                    {
                        // Apply writes {app.path}\ as the program folder, so it is compared that way.
                        CheckBoxArray[i].Checked = data != null && data.ToString() == ctl.datavalue1.Replace("{app.path}\\", AppDomain.CurrentDomain.BaseDirectory);
                    }
                    else if (valuename == null)
                    {
                        CheckBoxArray[i].Checked = SubKeyExist(ctl.regKeyPath1, false);
                    }
                    else
                    {
                        CheckBoxArray[i].Checked = data != null;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            for (int i = 0; i < ctl.ControlsCount("Controls.xml", "TextBox"); i++)
            {
                ctl.Info("Controls.xml", TextBoxArray[i].Name);
                if (ctl.regKeyPath1.Trim() == "") continue;
                try
                {
                    // An exception for one control, such as a key path without a valid root, is
                    // shown, and the loop moves on to the next control.
                    object data = Registry.GetValue(ctl.regKeyPath1, ctl.valuename1.ToLower() == "(default)" ? null : ctl.valuename1, null);
                    TextBoxArray[i].Text = data == null ? "" : data.ToString();
                    // Showing the registry is no edit, so the change mark set by TextChanged goes.
                    TextBoxArray[i].Tag = i.ToString();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            for (int i = 0; i < ctl.ControlsCount("Controls.xml", "PictureBox"); i++)
            {
                // A file path wins over a registry path. Here valuename1 is passed unchanged,
                // without the "(default)" mapping used for check boxes and text boxes.
                ctl.Info("Controls.xml", PictureBoxArray[i].Name);
                try
                {
                    if (ctl.FilePath.Trim() != "")
                    {
                        PictureBoxArray[i].ImageLocation = ctl.FilePath.Trim();
                    }
                    else if (ctl.regKeyPath1.Trim() != "")
                    {
                        object data = Registry.GetValue(ctl.regKeyPath1, ctl.valuename1, null);
                        PictureBoxArray[i].ImageLocation = data == null ? null : data.ToString();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }


        private void Form1_Load(object sender, EventArgs e)
        {
            // Form0 is the page's own record. Its guid names the per-tool registry key and is the
            // key passed to EncDec for the author and program name.
            SavetoXML s = new SavetoXML();
            s.Info("Controls.xml", "Form0");
            // A record with no guid gets a new one wrapped in braces, "{" plus the 36-character
            // guid plus "}". It is held in s for the EditValue calls below.
            if (s.ProgramGuid == "")
            {
                s.ProgramGuid = "{" + Guid.NewGuid().ToString() + "}";
            }
            sAuthor = EncDec.Decrypt(s.Author, s.ProgramGuid);
            sProg = EncDec.Decrypt(s.ProgramName, s.ProgramGuid);
            // A program name equal to exactly one 15-character name is left alone. Any other name
            // containing a backslash or one of the listed words is replaced by "MyProgram",
            // encrypted with the guid, and a message is shown. Every name except that one then
            // reaches EditValue with the "Build" tag.
            if ((sProg.ToLower().IndexOf("winbubbles lite") == 0) && (sProg.ToLower().Length == 15))
            {
            }
            else
            {
                if ((sProg.ToLower().IndexOf(@"\") > -1) | (sProg.ToLower().IndexOf("regdevelop") > -1) | (sProg.ToLower().IndexOf("winbubble") > -1) | (sProg.ToLower().IndexOf("winbubbles") > -1) | (sProg.ToLower().IndexOf("winguggle") > -1) | (sProg.ToLower().IndexOf("winflog") > -1))
                {
                    s.ProgramName = EncDec.Encrypt("MyProgram", s.ProgramGuid);
                    MessageBox.Show("Invalid Program Name", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                s.EditValue("Controls.xml", "Build");
            }
            // When LoadBuild returns true the tool runs; otherwise the designer branch below runs.
            // In tool mode the controls are created and the Apply button is hidden for pages made
            // only of buttons, labels and picture boxes. The registry is read into the controls,
            // and the form stays hidden while the first-run dialogs are shown.
            if (LoadBuild())
            {

                LoadControls();
                ShowHideApplyButton();

                ReadRegState();
                this.Hide();

                tabPage1.Text = s.TabCaption;


                BtnApply.ForeColor = System.Drawing.Color.Black;
                // The icon is used only when its file exists; a relative path is resolved against
                // the working folder.
                if (System.IO.File.Exists(s.ProgramIcon))
                {
                    this.Icon = new Icon(s.ProgramIcon);
                }

                // An editable tool whose backups are not enabled has Accept forced false, so the
                // disclaimer flow below runs again. The same BackupIsEnabled test later decides
                // whether the entries are mapped and backed up.
                if (!s.ViewOnly)
                {
                    if (!BackupIsEnabled())
                    {
                        s.Accept = false;
                    }

                    if (!s.Accept)
                    {
                        if (MessageBox.Show("Software License Agreement\r\n\r\nTHIS PROGRAM WAS CREATED USING A RAPID APPLICATION DEVELOPMENT SOFTWARE CALLED REGDEVELOP.\r\n\r\nREGDEVELOP CREATOR/AUTHOR DISCLAIMS ALL WARRANTIES OF ANY KIND. THE CREATOR WILL NOT BE LIABLE TO YOU OR ANY THIRD PARTY FOR ANY INCIDENTAL OR CONSEQUENTIAL DAMAGES, FRAUD, DECEPTION AND OTHER ILLEGAL USE OF THE SOFTWARE AND DOCUMENTATIONS.\r\n\r\nYOU ACKNOWLEDGE THAT YOU HAVE READ THE LICENSE AGREEMENT(S) INCLUDED IN THE ZIP FILE AND YOU AGREE TO BE BOUND BY ITS TERMS. \r\n\r\nIF YOU AGREE TO THESE TERMS AND CONDITIONS, CLICK Yes. ", "DISCLAIMER NOTICE", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
                        {
                            // Declining either agreement closes the form and returns, so none of
                            // the registry values below are written.
                            this.Close();
                            return;
                        }
                        // The License mark is written under the tool's guid key in the current
                        // user's hive as soon as the first agreement is accepted.
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "License", "Thank You", RegistryValueKind.String);
                        if (s.ProgramLicense.Trim() != "")
                        {
                            if (MessageBox.Show(s.ProgramLicense, "Authors License", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
                            {
                                this.Close();
                                return;
                            }
                        }
                        if (MessageBox.Show("Creating a Restore Point can save your PC in the Future. Do you want create first?", "Prevention is Better than Cure", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                        {
                            try
                            {
                                // The script path is relative, so it is looked up from the
                                // process's working folder. A failure is only shown.
                                System.Diagnostics.Process.Start("tools\\default\\Restorepoint.vbs");
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        if (MessageBox.Show("This Program was created using RegDevelop. It is a Rapid Application Development program that lets you create Customization programs that can be Edited and Updated.\r\n\r\nDo you want to Read the Information and Notes first?", "RECOMMENDED", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                        {
                            try
                            {
                                Process.Start("http://apps.example/2009/05/application-details.html");
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        // The default value, Version and Author are written as they are stored in
                        // the record, so the name and author stay in their encrypted form.
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "", s.ProgramName, RegistryValueKind.String);
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "Version", s.ProgramVersion, RegistryValueKind.String);
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "Author", s.Author, RegistryValueKind.String);
                        // Accept is set true in s before s goes to EditValue below. On a later
                        // start, the test above skips this flow only when Accept reads true and
                        // backups are enabled.
                        s.Accept = true;
                    }


                    // sPath records this tool's folder on every editable start.
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "sPath", AppDomain.CurrentDomain.BaseDirectory, RegistryValueKind.String);
                    if (!BackupIsEnabled())
                    {
                        MapAndBackupTheEntries();
                    }

                    s.EditValue("Controls.xml", "Build");
                    if (s.ProgramWindowState == "Maximized")
                    {
                        WindowState = FormWindowState.Maximized;
                    }
                    this.Show();
                }
                else
                {
                    // In view-only mode there is no disclaimer, and the entries are mapped and
                    // backed up on each start.
                    if (s.ViewOnly)
                    {
                        MapAndBackupTheEntries();
                    }
                    if (s.ProgramWindowState == "Maximized")
                    {
                        WindowState = FormWindowState.Maximized;
                    }
                    this.Show();
                }
            }
            else
            {
                // In the designer, the notice dialogs come back when no RestorePoint date is
                // stored or it is more than 20 days old. The cast truncates TotalDays, so 20.9
                // days gives 20 and no prompt, while 21 days prompts.
                int iDate = 0;
                //RestorePoint
                if (Registry.GetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "RestorePoint", null) != null)
                {
                    // The value is written below as M/d/yyyy in the invariant culture, and read
                    // back the same way whatever the user's date order.
                    DateTime ostime = Convert.ToDateTime(Registry.GetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "RestorePoint", null).ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    TimeSpan timespan = DateTime.Now.Subtract(ostime);
                    iDate = (int)timespan.TotalDays;
                }
                if (((Registry.GetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "RestorePoint", null) == null) | (iDate > 20)))
                {
                    // The disclaimer shows only while License is missing. The help prompt, the
                    // License mark, the restore-point offer and the stored values follow either
                    // way.
                    if (Registry.GetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "License", null) == null)
                    {
                        if (MessageBox.Show("Software License Agreement\r\n\r\nBY DOWNLOADING OR USING THIS SOFTWARE / DOCUMENTATIONS / BLOGS / ARTICLES. \r\n\r\nYOU ACKNOWLEDGE THAT YOU HAVE READ THE LICENSE AGREEMENT INCLUDED IN THE ZIP FILE AND YOU AGREE TO BE BOUND BY ITS TERMS. \r\n\r\nIF YOU AGREE TO THE TERMS AND CONDITIONS, CLICK Yes. ", "DISCLAIMER NOTICE", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.No)
                        {
                            this.Close();
                            return;
                        }
                    }
                    if (MessageBox.Show("The help documentations needs to be read online. This will help the author in the maintenance of the site and softwares. It is a must to Read the documentations frequently especially the sample applications.", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                    {
                        Process.Start("http://help.example/2009/04/regdevelop-part-1-introduction-and.html");
                    }
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "License", "Thank You", RegistryValueKind.String);
                    if (MessageBox.Show("Creating a Restore Point can save your PC in the Future. Do you want create first?", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            System.Diagnostics.Process.Start("tools\\default\\Restorepoint.vbs");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                    }
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "sPath", AppDomain.CurrentDomain.BaseDirectory, RegistryValueKind.String);
                    // Writing today's date here restarts the 20-day count checked above.
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + s.ProgramGuid, "RestorePoint", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:M/d/yyyy}", DateTime.Now), RegistryValueKind.String);
                }
                // LoadControls builds the designer page. When nothing is selected afterwards, the
                // page's own click handler runs as if the page had been clicked.
                LoadControls();
                UpdateCoor();
                if (SelectedObj == null) panel1_Click(this, EventArgs.Empty);
            }

        }



        /// <summary>
        /// Process.Start hands a web address to the shell, which opens it in the default browser on
        /// .NET Framework.
        /// </summary>
        private void tsbExamples_Click(object sender, EventArgs e)
        {
            Process.Start("http://help.example/2009/04/regdevelop-part-1-introduction-and.html");
        }


        /// <summary>
        /// Writes a status line about the selected control's registry target into lblNotice. The
        /// blocks run in order, and a later match overwrites an earlier message. For "(default)",
        /// SubKeyExist(path, true) is tried before SubKeyExist(path, false). For a named value,
        /// whether the key exists decides which block tests the value; a value Foo under a missing
        /// key skips the second block and gets the third block's message.
        /// </summary>
        private void CheckProperties()
        {
            lblNotice.Text = "";

            if (SelectedObj is CheckBox)
            {
                if (CProp.Value_Name1.ToLower() == "(default)")
                {
                    if (SubKeyExist(CProp.RegKeyPath1, true))
                    {
                        lblNotice.Text = "Registry Key and Sub-keys exists";
                    }
                    else
                    {
                        if (SubKeyExist(CProp.RegKeyPath1, false))
                        {
                            lblNotice.Text = "Registry Key Exists";
                        }
                        else
                        {
                            lblNotice.Text = "The SubKey doesn't exist";
                        }
                    }
                }
                if (CProp.Value_Name1 != "" && SubKeyExist(CProp.RegKeyPath1, false) && CProp.Value_Name1.ToLower() != "(default)")
                {
                    if (Microsoft.Win32.Registry.GetValue(CProp.RegKeyPath1, CProp.Value_Name1, null) != null)
                    {
                        lblNotice.Text = "Value Name Exists";
                    }
                    else
                    {
                        lblNotice.Text = "Value Name doesn't exist";
                    }
                }
                if (CProp.Value_Name1 != "" && !SubKeyExist(CProp.RegKeyPath1, false) && CProp.Value_Name1.ToLower() != "(default)")
                {
                    // A blank key path in this block returns with the notice left empty.
                    if (CProp.RegKeyPath1.Trim() == "") return;
                    if (Microsoft.Win32.Registry.GetValue(CProp.RegKeyPath1, CProp.Value_Name1, null) == null)
                    {
                        lblNotice.Text = "SubKey and Value Name doesn't exist";
                    }
                }

            }
            else if (SelectedObj is TextBox)
            {
                if (TxtProp.ValueName.ToLower() == "(default)")
                {
                    if (SubKeyExist(TxtProp.RegKeyPath, true))
                    {
                        lblNotice.Text = "Registry Key and Sub-keys exists";
                    }
                    else
                    {
                        if (SubKeyExist(TxtProp.RegKeyPath, false))
                        {
                            lblNotice.Text = "Registry Key Exists";
                        }
                        else
                        {
                            lblNotice.Text = "The SubKey doesn't exist";
                        }
                    }
                }
                if (TxtProp.ValueName != "" && SubKeyExist(TxtProp.RegKeyPath, false) && TxtProp.ValueName.ToLower() != "(default)")
                {
                    if (Microsoft.Win32.Registry.GetValue(TxtProp.RegKeyPath, TxtProp.ValueName, null) != null)
                    {
                        lblNotice.Text = "Value Name Exists";
                    }
                    else
                    {
                        lblNotice.Text = "Value Name doesn't exist";
                    }
                }
                if (TxtProp.ValueName != "" && !SubKeyExist(TxtProp.RegKeyPath, false) && TxtProp.ValueName.ToLower() != "(default)")
                {
                    if (TxtProp.RegKeyPath.Trim() == "") return;
                    if (Microsoft.Win32.Registry.GetValue(TxtProp.RegKeyPath, TxtProp.ValueName, null) == null)
                    {
                        lblNotice.Text = "SubKey and Value Name doesn't exist";
                    }
                }
            }
            else if (SelectedObj is PictureBox)
            {
                // Picture boxes get only the named-value check; "(default)" or a missing key
                // leaves the notice empty.
                if (PBprop.ValueName != "" && SubKeyExist(PBprop.RegPath, false) && PBprop.ValueName.ToLower() != "(default)")
                {
                    if (Microsoft.Win32.Registry.GetValue(PBprop.RegPath, PBprop.ValueName, null) != null)
                    {
                        lblNotice.Text = "Value Name Exists";
                    }
                    else
                    {
                        lblNotice.Text = "Value Name doesn't exist";
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only for one or more digits with nothing else, so "", "-1" and "1.5" give
        /// false and the data becomes a String value.
        /// </summary>
        private bool isNumeric(string sData)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(sData, @"^\d+$");
        }

        /// <summary>
        /// Runs after each property-grid edit. It corrects the selected object's properties,
        /// refreshes the notice and then saves through UpdateControlSettingstoXML. Branches that
        /// return early skip that save.
        /// </summary>
        private void PropGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            PropGridClick = true;
            try
            {
                SavetoXML x = new SavetoXML();
                if (SelectedObj is CheckBox)
                {
                    x.Info("Controls.xml", ((Control)SelectedObj).Name);
                    // For a "(default)" value on a key that exists, deleting on uncheck is turned
                    // off once; PropChanged then stops this from running again.
                    if (CProp.Value_Name1.ToLower() == "(default)" & PropChanged == false)
                    {
                        if (SubKeyExist(CProp.RegKeyPath1, false))
                        {
                            CProp.DeleteWhenUnchecked = false;
                            PropChanged = true;
                        }
                    }
                    // The type is inferred only when the data differs from the saved datavalue1:
                    // digits only mean DWORD, anything else String. PropChanged2 then stops later
                    // edits from inferring it again.
                    if (PropChanged2 == false & CProp.ValueData1.Trim() != "")
                    {
                        if (CProp.ValueData1.Trim() != x.datavalue1.Trim())
                        {
                            if (isNumeric(CProp.ValueData1.Trim()))
                            {
                                // int.Parse drops leading zeros, so "007" becomes "7". A digit
                                // string over int.MaxValue throws, and the catch below shows it.
                                CProp.ValueData1 = int.Parse(CProp.ValueData1).ToString();
                                CProp.ValueType1 = "DWORD";
                            }
                            else
                            {
                                CProp.ValueType1 = "String";
                            }
                            PropChanged2 = true;
                        }
                    }

                    // When unchecking should not delete and no unchecked data is set yet, the
                    // unchecked entry copies the key, name and type. Data "1" pairs with "0" and
                    // "0" with "1". Other data takes the value now in the registry, if any; for
                    // example, checked data "dark" with a current value "light" gives unchecked
                    // data "light".
                    if (!CProp.DeleteWhenUnchecked & CProp.ValueData2 == "")
                    {

                        CProp.RegKeyPath2 = CProp.RegKeyPath1;
                        CProp.Value_Name2 = CProp.Value_Name1;
                        CProp.ValueType2 = CProp.ValueType1;
                        if (CProp.ValueData1 == "1")
                        {
                            CProp.ValueData2 = "0";
                        }
                        else if (CProp.ValueData1 == "0")
                        {
                            CProp.ValueData2 = "1";
                        }
                        else
                        {
                            // With no key path there is nothing to read, so deleting on uncheck is
                            // switched back on and the method returns without saving.
                            if (CProp.RegKeyPath1.Trim() == "")
                            {
                                CProp.DeleteWhenUnchecked = true;
                                return;
                            }
                            if (Microsoft.Win32.Registry.GetValue(CProp.RegKeyPath1, CProp.Value_Name1, null) != null)
                            {
                                CProp.ValueData2 = Microsoft.Win32.Registry.GetValue(CProp.RegKeyPath1, CProp.Value_Name1, null).ToString();
                            }

                        }
                    }
                    else
                    {
                        if (CProp.RegKeyPath1.Trim() != "")
                        {
                            // A path that does not start with "HKEY_" exactly (this test is
                            // case-sensitive) returns without saving. Under
                            // HKEY_LOCAL_MACHINE\SYSTEM or \HARDWARE, in any letter case, deleting
                            // on uncheck is turned off. The current value then becomes the
                            // unchecked data, even over data already set.
                            if (CProp.RegKeyPath1.Trim().IndexOf("HKEY_") != 0) return;
                            if (CProp.RegKeyPath1.ToUpper().StartsWith("HKEY_LOCAL_MACHINE\\SYSTEM") | CProp.RegKeyPath1.ToUpper().StartsWith("HKEY_LOCAL_MACHINE\\HARDWARE"))
                            {
                                CProp.DeleteWhenUnchecked = false;
                                CProp.RegKeyPath2 = CProp.RegKeyPath1;
                                CProp.Value_Name2 = CProp.Value_Name1;
                                CProp.ValueType2 = CProp.ValueType1;

                                if (Microsoft.Win32.Registry.GetValue(CProp.RegKeyPath1, CProp.Value_Name1, null) != null)
                                {
                                    CProp.ValueData2 = Microsoft.Win32.Registry.GetValue(CProp.RegKeyPath1, CProp.Value_Name1, null).ToString();
                                }

                            }

                        }

                    }

                    CheckProperties();
                }
                else if (SelectedObj is TextBox)
                {
                    CheckProperties();
                    // Text boxes always store strings. The notice is refreshed before the type is
                    // forced.
                    if (TxtProp.ValueType != "String") TxtProp.ValueType = "String";
                }
                else if (SelectedObj is PictureBox)
                {

                    // Quotes are stripped from the image path. With no image, the value type is
                    // forced to String, because the registry then holds an image file's path.
                    if (PBprop.Image != null)
                    {
                        if (PBprop.Image.IndexOf('"') >= 0)
                        {
                            PBprop.Image = PBprop.Image.Replace("\"", "");
                        }
                    }

                    else
                    {
                        PBprop.ValueType = "String";
                    }


                    CheckProperties();
                }
                else if (SelectedObj is Button)
                {
                    lblNotice.Text = "";
                }
                else if (SelectedObj == null)
                {
                    // A changed version resets Accept in the saved Form0 record, so Form1_Load's
                    // Accept test fails and an editable tool shows its disclaimer flow again on
                    // its next start.
                    if (blmainForm)
                    {
                        x.Info("Controls.xml", "Form0");
                        lblNotice.Text = "";
                        if (Tabprop.ProgVersion.Trim() != x.ProgramVersion)
                        {
                            x.Accept = false;
                            x.EditValue("Controls.xml", "Form0");
                        }

                        if (Tabprop.ProgIcon.IndexOf('"') >= 0)
                        {
                            Tabprop.ProgIcon = Tabprop.ProgIcon.Replace("\"", "");
                        }

                        if (Tabprop.ProgIcon != "" && Tabprop.ProgIcon != x.ProgramIcon)
                        {
                            try
                            {
                                // An icon outside the tool's icon folder is copied into it, and
                                // the property is set to the relative path. This keeps the icon
                                // with the tool when it is zipped. One already there, by its full
                                // or relative path, is neither deleted nor copied onto itself.
                                if (Tabprop.ProgIcon != AppDomain.CurrentDomain.BaseDirectory + "tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon) && Tabprop.ProgIcon != "tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon))
                                {
                                    if (File.Exists("tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon)))
                                    {
                                        File.SetAttributes("tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon), FileAttributes.Normal);
                                        File.Delete("tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon));
                                    }
                                    File.Copy(Tabprop.ProgIcon, "tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon), true);
                                }
                                Tabprop.ProgIcon = "tools\\icon\\" + Path.GetFileName(Tabprop.ProgIcon);
                            }
                            catch
                            {
                                // A failed copy returns without saving and leaves the icon
                                // property as typed.
                                return;
                            }
                        }
                    }
                }

                // This is reached only when no branch returned early. An exception skips the
                // save and is shown.
                UpdateControlSettingstoXML();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void Form1_Resize(object sender, EventArgs e)
        {
        }

        private void tsbAddTextBox_Click(object sender, EventArgs e)
        {
            RemoveRectHandle();
            CreateSControl(35, 25, "TextBox");

            UpdateCoor();
        }


        /// <summary>
        /// While dragging without resizing, the new position is the control's edge plus the
        /// cursor's move since the grab. With Left 100, PrevPointx 10 and the cursor at X 15, posx
        /// is 105. After SetBounds the control has moved, so the next event measures from the new
        /// edge and the steps add up. Multi-select drags skip this move. Outside a drag, the
        /// selected control's cursor becomes SizeAll.
        /// </summary>
        private void AllControls_MouseMove(object sender, MouseEventArgs e)
        {

            if (DragStarted & !cStartResize)
            {
                if (SelectedObj == null) return;
                posx = ((Control)SelectedObj).Left + e.X - PrevPointx;
                posy = ((Control)SelectedObj).Top + e.Y - PrevPointy;
                //Tracking cursor Coordinates
                if (!MultiSelectForDrag)
                {
                    ClearCrossLines();
                    DragStarted = true;
                    ((Control)SelectedObj).SetBounds(posx, posy, ((Control)SelectedObj).Width, ((Control)SelectedObj).Height);
                    if (CrossLine)
                    {
                        DrawLinesBox();
                    }
                    else
                    {
                        TrackingCoor();
                    }
                    AllClear = false;
                }
            }
            else
            {
                if (SelectedObj != null)
                {
                    ((Control)SelectedObj).Cursor = Cursors.SizeAll;
                }
            }


        }


    }
}
