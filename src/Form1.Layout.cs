/*
 * Builds the editor page from Controls.xml and keeps three things in step: the XML file, the
 * property grid and the controls on screen. LoadControls reads each control kind's elements.
 * Depending on the Build flag that LoadBuild returns, it creates either working controls held in
 * the per-kind arrays or draggable design-time controls wired to the AllControls_ handlers.
 * UpdateControlSettingstoXML writes the grid object for the current selection, or for the page
 * itself when blmainForm is set, back to the file: SavetoXML.Info reads the stored element, its
 * fields are overwritten, and EditValue saves it. LoadSettingstoPropGrid goes the other way. The
 * paint helpers draw selection handles and red dashed guide lines straight onto the panels with
 * CreateGraphics, and record where they drew so the marks can be painted over later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;


namespace TweakerIDE
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Load Controls from XML
        /// <summary>
        /// Reads CheckBox, Button, TextBox, Label and PictureBox elements, in that order, and adds
        /// one control per element to panel1. Child elements are read by position, not by name. The
        /// name is always the first child and any text is the second, but the geometry indexes
        /// differ by kind. For example, a Button's left, top, height and width are children 3 to 6,
        /// while a CheckBox's are children 11 to 14. Changing the element layout in the file means
        /// changing these indexes too.
        /// </summary>
        private void LoadControls()
        {
            XmlDocument xDoc = new XmlDocument();
            try
            {
                // The path is relative, so the file is looked for in the process's current
                // directory.
                xDoc.Load("Controls.xml");
            }
            catch (Exception ex)
            {
                // Only a missing file is handled, by writing a fresh template through
                // SavetoXML.CreateTemplate. Any other load error is swallowed and the method
                // carries on with xDoc as it stands.
                if (ex.Message.IndexOf("Could not find file") > -1)
                {
                    SavetoXML SaveXML = new SavetoXML();
                    SaveXML.CreateTemplate();
                }
            }
            // GetElementsByTagName matches at any depth and returns elements in document order.
            // That order fixes each control's index, and so its Tag.
            XmlNodeList xNodeCB = xDoc.GetElementsByTagName("CheckBox");
            if (xNodeCB.Count != 0)
            {
                // The array is sized to the element count, so array slot i and Tag i refer to the
                // same element.
                CheckBoxArray = new CheckBox[xNodeCB.Count];
                //Check if build or design view
                if (LoadBuild() == true)
                {
                    for (int i = 0; i < xNodeCB.Count; i++)
                    {
                        CheckBoxArray[i] = new CheckBox();
                        // The name taken from the first child is what SavetoXML.Info later looks
                        // up. A control whose name does not match its element's ID is never saved
                        // back by UpdateControlSettingstoXML.
                        CheckBoxArray[i].Name = xNodeCB[i].FirstChild.InnerXml;
                        CheckBoxArray[i].Text = xNodeCB[i].ChildNodes[1].InnerText;
                        // int.Parse is not guarded here. A non-numeric or missing geometry value
                        // throws out of LoadControls and leaves the controls after it unbuilt.
                        CheckBoxArray[i].Left = int.Parse(xNodeCB[i].ChildNodes[11].InnerXml);
                        CheckBoxArray[i].Top = int.Parse(xNodeCB[i].ChildNodes[12].InnerXml);
                        CheckBoxArray[i].Height = int.Parse(xNodeCB[i].ChildNodes[13].InnerXml);
                        CheckBoxArray[i].Width = int.Parse(xNodeCB[i].ChildNodes[14].InnerXml);
                        // AutoSize is set after Height and Width, so the control may resize itself
                        // to fit its text, and the stored size need not be what is shown.
                        CheckBoxArray[i].AutoSize = true;
                        // Tag holds the index as a string. panel1_Paint looks for a ';' in a Tag
                        // to spot a multi-selection.
                        CheckBoxArray[i].Tag = i.ToString();
                        // In the finished tool, a click on a check box goes to
                        // ControlArray_Changed.
                        CheckBoxArray[i].Click += new System.EventHandler(this.ControlArray_Changed);
                        CheckBoxArray[i].BackColor = Color.Transparent;
                        panel1.Controls.Add(CheckBoxArray[i]);
                    }
                }
                else
                {
                    // In design view the array is allocated but its slots stay null; the controls
                    // live only in panel1.Controls.
                    for (int i = 0; i < xNodeCB.Count; i++)
                    {
                        CheckBox cbox = new CheckBox();
                        cbox.Name = xNodeCB[i].FirstChild.InnerXml;
                        cbox.Text = xNodeCB[i].ChildNodes[1].InnerText;
                        cbox.Left = int.Parse(xNodeCB[i].ChildNodes[11].InnerXml);
                        cbox.Top = int.Parse(xNodeCB[i].ChildNodes[12].InnerXml);
                        cbox.Height = int.Parse(xNodeCB[i].ChildNodes[13].InnerXml);
                        cbox.Width = int.Parse(xNodeCB[i].ChildNodes[14].InnerXml);
                        cbox.AutoSize = true;
                        cbox.Tag = i.ToString();
                        // TabStop and AutoCheck are off, so clicking in the designer selects and
                        // drags the box without toggling its check state or moving focus by Tab.
                        cbox.TabStop = false;
                        cbox.Cursor = Cursors.SizeAll;
                        cbox.AutoCheck = false;
                        // The MouseDown, MouseMove and MouseUp handlers drive dragging, and the
                        // key handlers drive keyboard moves and Ctrl multi-selection. Every
                        // design-time control of every kind gets the same set.
                        cbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseDown);
                        cbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseMove);
                        cbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseUp);
                        cbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyDown);
                        cbox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyUp);
                        cbox.Click += new System.EventHandler(this.AllControls_Click);
                        panel1.Controls.Add(cbox);
                        // SelectedObj is overwritten on each pass. After all kinds are loaded, it
                        // is the last control of the last kind that had any elements.
                        SelectedObj = cbox;
                    }
                }
            }
            XmlNodeList xNodeBtn = xDoc.GetElementsByTagName("Button");
            if (xNodeBtn.Count != 0)
            {
                // Buttons use children 3 to 6 for left, top, height and width.
                ButtonArray = new Button[xNodeBtn.Count];
                //Check if build or design view
                if (LoadBuild() == true)
                {
                    for (int i = 0; i < xNodeBtn.Count; i++)
                    {
                        ButtonArray[i] = new Button();
                        ButtonArray[i].Name = xNodeBtn[i].FirstChild.InnerXml;
                        ButtonArray[i].Text = xNodeBtn[i].ChildNodes[1].InnerText;
                        ButtonArray[i].Left = int.Parse(xNodeBtn[i].ChildNodes[3].InnerXml);
                        ButtonArray[i].Top = int.Parse(xNodeBtn[i].ChildNodes[4].InnerXml);
                        ButtonArray[i].Height = int.Parse(xNodeBtn[i].ChildNodes[5].InnerXml);
                        ButtonArray[i].Width = int.Parse(xNodeBtn[i].ChildNodes[6].InnerXml);
                        ButtonArray[i].Tag = i.ToString();
                        // In the finished tool, button clicks go to ButtonArray_Click, which
                        // PictureBoxes below share.
                        ButtonArray[i].Click += new System.EventHandler(this.ButtonArray_Click);
                        panel1.Controls.Add(ButtonArray[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < xNodeBtn.Count; i++)
                    {
                        Button btn = new Button();
                        btn.Name = xNodeBtn[i].FirstChild.InnerXml;
                        btn.Text = xNodeBtn[i].ChildNodes[1].InnerText;
                        btn.Left = int.Parse(xNodeBtn[i].ChildNodes[3].InnerXml);
                        btn.Top = int.Parse(xNodeBtn[i].ChildNodes[4].InnerXml);
                        btn.Height = int.Parse(xNodeBtn[i].ChildNodes[5].InnerXml);
                        btn.Width = int.Parse(xNodeBtn[i].ChildNodes[6].InnerXml);
                        btn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseMove);
                        btn.Click += new System.EventHandler(this.AllControls_Click);
                        btn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseDown);
                        btn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseUp);
                        btn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyDown);
                        btn.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyUp);
                        // Design-time buttons take button1's back colour so they look like the
                        // form's own buttons.
                        btn.BackColor = button1.BackColor;
                        btn.Cursor = Cursors.SizeAll;
                        btn.Tag = i.ToString();
                        btn.TabStop = false;
                        panel1.Controls.Add(btn);
                        SelectedObj = btn;
                    }
                }
            }
            // TextBoxes read left, top and width from children 5 to 7. No height is read, so the
            // height comes from the control's defaults.
            XmlNodeList xNodeTxt = xDoc.GetElementsByTagName("TextBox");
            if (xNodeTxt.Count != 0)
            {
                TextBoxArray = new TextBox[xNodeTxt.Count];
                //Check if build or design view
                if (LoadBuild() == true)
                {
                    for (int i = 0; i < xNodeTxt.Count; i++)
                    {
                        TextBoxArray[i] = new TextBox();
                        TextBoxArray[i].Name = xNodeTxt[i].FirstChild.InnerXml;
                        TextBoxArray[i].Left = int.Parse(xNodeTxt[i].ChildNodes[5].InnerXml);
                        TextBoxArray[i].Top = int.Parse(xNodeTxt[i].ChildNodes[6].InnerXml);
                        TextBoxArray[i].Width = int.Parse(xNodeTxt[i].ChildNodes[7].InnerXml);
                        TextBoxArray[i].Tag = i.ToString();
                        TextBoxArray[i].BackColor = Color.White;
                        // A text box in the finished tool reports through TextChanged rather than
                        // Click, using the same ControlArray_Changed handler as the check boxes.
                        TextBoxArray[i].TextChanged += new System.EventHandler(this.ControlArray_Changed);
                        panel1.Controls.Add(TextBoxArray[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < xNodeTxt.Count; i++)
                    {
                        TextBox txtbox = new TextBox();
                        txtbox.Name = xNodeTxt[i].FirstChild.InnerXml;
                        txtbox.Left = int.Parse(xNodeTxt[i].ChildNodes[5].InnerXml);
                        txtbox.Top = int.Parse(xNodeTxt[i].ChildNodes[6].InnerXml);
                        txtbox.Width = int.Parse(xNodeTxt[i].ChildNodes[7].InnerXml);
                        txtbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseMove);
                        txtbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseUp);
                        txtbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseDown);
                        txtbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyDown);
                        txtbox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyUp);
                        txtbox.Click += new System.EventHandler(this.AllControls_Click);
                        txtbox.TabStop = false;
                        
                        // Reading Handle forces the window to be created before HideCaret is
                        // called. The caret is hidden so the box looks inert while it is dragged.
                        HideCaret(txtbox.Handle);
                        // The SizeAll cursor marks the control as movable in the designer. Every
                        // design-time kind sets it.
                        txtbox.Cursor = Cursors.SizeAll;
                        txtbox.Tag = i.ToString();
                        panel1.Controls.Add(txtbox);
                        SelectedObj = txtbox;
                    }
                }
            }
            // Labels read only left and top, from children 2 and 3; AutoSize sizes them from their
            // text.
            XmlNodeList xNodeLbl = xDoc.GetElementsByTagName("Label");
            if (xNodeLbl.Count != 0)
            {
                LabelArray = new Label[xNodeLbl.Count];
                //Check if build or design view
                if (LoadBuild() == true)
                {
                    // Labels in the finished tool get no event handler.
                    for (int i = 0; i < xNodeLbl.Count; i++)
                    {
                        LabelArray[i] = new Label();
                        LabelArray[i].Name = xNodeLbl[i].FirstChild.InnerXml;
                        LabelArray[i].Text = xNodeLbl[i].ChildNodes[1].InnerText;
                        LabelArray[i].Left = int.Parse(xNodeLbl[i].ChildNodes[2].InnerXml);
                        LabelArray[i].Top = int.Parse(xNodeLbl[i].ChildNodes[3].InnerXml);
                        LabelArray[i].Tag = i.ToString();
                        LabelArray[i].AutoSize = true;
                        panel1.Controls.Add(LabelArray[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < xNodeLbl.Count; i++)
                    {
                        Label lbl = new Label();
                        lbl.Name = xNodeLbl[i].FirstChild.InnerXml;
                        lbl.Text = xNodeLbl[i].ChildNodes[1].InnerText;
                        lbl.Left = int.Parse(xNodeLbl[i].ChildNodes[2].InnerXml);
                        lbl.Top = int.Parse(xNodeLbl[i].ChildNodes[3].InnerXml);
                        lbl.Tag = i.ToString();
                        lbl.AutoSize = true;
                        lbl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseDown);
                        lbl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseMove);
                        lbl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseUp);
                        lbl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyDown);
                        lbl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyUp);
                        lbl.Click += new System.EventHandler(this.AllControls_Click);
                        lbl.Cursor = Cursors.SizeAll;
                        lbl.TabStop = false;
                        panel1.Controls.Add(lbl);
                        SelectedObj = lbl;
                    }
                }
            }
            // PictureBoxes read width before height, from children 6 and 7, the reverse of Buttons
            // and CheckBoxes.
            XmlNodeList xNodePb = xDoc.GetElementsByTagName("PictureBox");
            if (xNodePb.Count != 0)
            {
                PictureBoxArray = new PictureBox[xNodePb.Count];
                //Check if build or design view
                if (LoadBuild() == true)
                {
                    for (int i = 0; i < xNodePb.Count; i++)
                    {
                        PictureBoxArray[i] = new PictureBox();
                        PictureBoxArray[i].Name = xNodePb[i].FirstChild.InnerXml;
                        PictureBoxArray[i].Left = int.Parse(xNodePb[i].ChildNodes[4].InnerXml);
                        PictureBoxArray[i].Top = int.Parse(xNodePb[i].ChildNodes[5].InnerXml);
                        PictureBoxArray[i].Width = int.Parse(xNodePb[i].ChildNodes[6].InnerXml);
                        PictureBoxArray[i].Height = int.Parse(xNodePb[i].ChildNodes[7].InnerXml);
                        PictureBoxArray[i].Tag = i.ToString();
                        PictureBoxArray[i].BackColor = Color.White;
                        PictureBoxArray[i].BorderStyle = BorderStyle.FixedSingle;
                        // In the finished tool a picture box is wired to ButtonArray_Click, the
                        // same handler as the buttons.
                        PictureBoxArray[i].Click += new System.EventHandler(this.ButtonArray_Click);
                        panel1.Controls.Add(PictureBoxArray[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < xNodePb.Count; i++)
                    {
                        PictureBox pbox = new PictureBox();
                        pbox.Name = xNodePb[i].FirstChild.InnerXml;
                        pbox.Left = int.Parse(xNodePb[i].ChildNodes[4].InnerXml);
                        pbox.Top = int.Parse(xNodePb[i].ChildNodes[5].InnerXml);
                        pbox.Width = int.Parse(xNodePb[i].ChildNodes[6].InnerXml);
                        pbox.Height = int.Parse(xNodePb[i].ChildNodes[7].InnerXml);
                        pbox.Tag = i.ToString();
                        pbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseMove);
                        pbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseUp);
                        pbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseDown);
                        pbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyDown);
                        pbox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyUp);
                        pbox.Click += new System.EventHandler(this.AllControls_Click);
                        pbox.Cursor = Cursors.SizeAll;
                        // A white fill and a single border keep an empty picture box visible on
                        // the page.
                        pbox.BackColor = Color.White;
                        pbox.BorderStyle = BorderStyle.FixedSingle;
                        pbox.TabStop = false;
                        panel1.Controls.Add(pbox);
                        SelectedObj = pbox;
                    }
                }
            }
        }

        /// <summary>
        /// Returns Form0's Build flag and lays the window out for that mode. The designer takes
        /// its stored IDE size. The finished tool shows only the page and the Apply button, is
        /// sized as Form1_ResizeEnd keeps it, and is titled with the program's name.
        /// </summary>
        private bool LoadBuild()
        {
            // The page-level settings are stored under the ID Form0 and read afresh on each call.
            SavetoXML sv = new SavetoXML();
            sv.Info("Controls.xml", "Form0");
            // The tab control takes the stored page size in both modes. Only the window size
            // differs between them.
            tabControl1.Size = new Size(sv.Width, sv.Height);
            tabPage1.Text = sv.TabCaption;
            // In the finished tool the toolbar, side panel and status bar are hidden, and Apply is
            // enabled only there.
            toolStrip1.Visible = !sv.Build;
            panel2.Visible = !sv.Build;
            statusStrip1.Visible = !sv.Build;
            BtnApply.Enabled = sv.Build;
            // Removed first, so calling this once per control type wires the handler only once.
            this.ResizeEnd -= new System.EventHandler(this.Form1_ResizeEnd);
            if (sv.Build)
            {
                // The window is 32 wider and 74 taller than the page. For example, a 350 x 260
                // page gives a 382 x 334 window.
                this.Size = new Size(sv.Width + 32, sv.Height + 74);
                this.ResizeEnd += new System.EventHandler(this.Form1_ResizeEnd);
                // The title comes from the sProg field, which UpdateControlSettingstoXML also
                // assigns.
                this.Text = sProg;
            }
            else
            {
                // The designer takes its own stored window size, independent of the page size.
                this.Size = new Size(sv.IDEWidth, sv.IDEHeight);
            }
            return sv.Build;
        }
        #endregion
        #region Update XML
        /// <summary>
        /// Saves the grid's values for whatever is being edited. When blmainForm is set this is the
        /// page and program details under Form0; otherwise it is SelectedObj, chosen by its control
        /// type. Each branch first calls Info so that fields the branch does not set keep their
        /// stored values when EditValue rewrites the element.
        /// </summary>
        void UpdateControlSettingstoXML()
        {
            if (blmainForm == true)
            {
                SavetoXML tmp = new SavetoXML();
                tmp.Info("Controls.xml", "Form0");
                // The page element's ID comes from tabPage1's Name, while its caption comes from
                // the grid's Name property.
                tmp.strID = tabPage1.Name;
                tmp.TabCaption = Tabprop.Name;
                // The page size is only taken from the grid when it is at least 260 x 350. Below
                // that, the too-small side is forced to its minimum and the grid is refreshed so it
                // shows the corrected value, which is also the one stored.
                if (Tabprop.Height > 259 && Tabprop.Width > 349)
                {
                    tmp.Height = Tabprop.Height;
                    tmp.Width = Tabprop.Width;
                }
                else
                {
                    if (Tabprop.Height > 259)
                    {
                        // A side that passed the check is reset to the stored value rather than
                        // kept. For example, a grid height of 200 and width 400, with 500 stored,
                        // ends as 260 x 500.
                        Tabprop.Height = tmp.Height;
                    }
                    else
                        Tabprop.Height = 260;

                    if (Tabprop.Width > 349)
                    {
                        Tabprop.Width = tmp.Width;
                    }
                    else
                        Tabprop.Width = 350;
                    PropGrid.Refresh();
                    tmp.Height = Tabprop.Height;
                    tmp.Width = Tabprop.Width;
                }
                // The stored author is decrypted with the program's GUID as the key.
                sAuthor = EncDec.Decrypt(tmp.Author, tmp.ProgramGuid);
                try
                {
                    if ((Tabprop.Author != null) && (Tabprop.Author.Trim() != ""))
                    {
                        // A new author is written only while the stored one decrypts to exactly
                        // "invalid", in any case and at 7 characters after trimming. Once a real
                        // name is stored, later edits in the grid are not saved. sAuthor then
                        // holds the encrypted form.
                        if ((sAuthor.Trim().ToLower().IndexOf("invalid")== 0) && (sAuthor.Trim().Length == 7))
                        {
                            tmp.Author = EncDec.Encrypt(Tabprop.Author, tmp.ProgramGuid);
                            sAuthor = tmp.Author;
                        }
                    }
                    else
                    {
                        // A blank or null author puts "Invalid" back into the grid and leaves the
                        // stored value alone. Exceptions inside this try block are discarded.
                        Tabprop.Author = "Invalid";
                        MessageBox.Show("Please input a valid name", "Author", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                }
                catch
                {
                }
                tmp.Copyright = Tabprop.Copyright;
                tmp.ProgramIcon = Tabprop.ProgIcon;
                tmp.ProgramLicense = Tabprop.LicenseAgreement;
                tmp.ProgramVersion = Tabprop.ProgVersion;
                // The stored name is decrypted the same way before it is checked.
                sProg = EncDec.Decrypt(tmp.ProgramName, tmp.ProgramGuid);
                if (Tabprop.ProgName != "" | Tabprop.ProgName != null)
                {
                    // The grid name is stored outright when it is exactly one particular
                    // 15-character reserved name, in any case.
                    if ((Tabprop.ProgName.Trim().ToLower().IndexOf("winbubbles lite") == 0) && (Tabprop.ProgName.Trim().Length == 15))
                    {
                        tmp.ProgramName = EncDec.Encrypt(Tabprop.ProgName, tmp.ProgramGuid);
                        sProg = tmp.ProgramName;
                    }
                    else if ((sProg.IndexOf("\\") < 0) && (sProg.Trim().ToLower().IndexOf("regdevelop") < 0) && (sProg.Trim().ToLower().IndexOf("winbubble") < 0) &&
                            (sProg.Trim().IndexOf("winbubbles") < 0) && (sProg.Trim().ToLower().IndexOf("winguggle") < 0) && (sProg.Trim().ToLower().IndexOf("winflog") < 0))
                    {
                        if ((sProg.ToLower().Trim().IndexOf("myprogram") == 0) && (sProg.Trim().Length == 9))
                        {
                            tmp.ProgramName = EncDec.Encrypt(Tabprop.ProgName, tmp.ProgramGuid);
                            sProg = tmp.ProgramName;
                        }
                    }
                    else if ((sProg.Trim().ToLower().IndexOf("winbubbles lite") == 0) && (sProg.Trim().Length == 15))
                    {

                    }
                    else
                    {
                        // Any other stored name sends "Invalid" back to the grid, and the stored
                        // name is left as it is.
                        Tabprop.ProgName = "Invalid";
                        MessageBox.Show("Invalid Name", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // The page settings are written under the "Build" tag, and only then is the
                // on-screen page updated from the grid.
                tmp.EditValue("Controls.xml", "Build");
                tabPage1.Text = Tabprop.Name;
                tabControl1.Width = Tabprop.Width;
                tabControl1.Height = Tabprop.Height;
                this.Refresh();
            }
            else
            {
                #region CheckBox
                // Only the selection's own kind is handled. A control of any other type falls
                // through with nothing saved.
                if (SelectedObj is CheckBox)
                {
                    CheckBox obj = (CheckBox)SelectedObj;
                    // The caption is applied to the control before saving, so strName below picks
                    // up the new text.
                    obj.Text = CProp.Caption;
                    SavetoXML tmp = new SavetoXML();
                    tmp.Info("Controls.xml", obj.Name);
                    // Info must have found an element whose ID equals the control's name. If it
                    // did not, nothing is written and the grid is not reloaded.
                    if (tmp.strID == obj.Name)
                    {//Safeguard the XML file to a certain degree
                        tmp.strID = obj.Name;
                        tmp.strName = obj.Text;
                        tmp.LocationX = obj.Location.X;
                        tmp.LocationY = obj.Location.Y;
                        // Negative positions are stored as 0, while the control itself stays where
                        // it is.
                        if (obj.Location.X < 0) tmp.LocationX = 0;
                        if (obj.Location.Y < 0) tmp.LocationY = 0;
                        tmp.Height = obj.Height;
                        tmp.Width = obj.Width;
                        // Double quotes are stripped from the value data unless the value name is
                        // "(default)". For example, "\"abc\"" under the name Foo is saved as abc.
                        if (CProp.ValueData1.IndexOf('"') > -1)
                        {
                            if (CProp.Value_Name1.ToLower() != "(default)")
                            {
                                CProp.ValueData1 = CProp.ValueData1.Replace("\"", "");
                            }
                        }
                        // With DeleteWhenUnchecked set, the second key path, type, name and data
                        // are blanked in both the file and the grid, so only the first set is
                        // kept.
                        if (CProp.DeleteWhenUnchecked)
                        {
                            tmp.regKeyPath1 = CProp.RegKeyPath1;
                            tmp.cbType1 = CProp.ValueType1;
                            tmp.valuename1 = CProp.Value_Name1;
                            tmp.datavalue1 = CProp.ValueData1;
                            tmp.regKeyPath2 = "";
                            tmp.cbType2 = "";
                            tmp.valuename2 = "";
                            tmp.datavalue2 = "";
                            CProp.RegKeyPath2 = "";
                            CProp.ValueType2 = "";
                            CProp.Value_Name2 = "";
                            CProp.ValueData2 = "";

                        }
                        else
                        {
                            tmp.regKeyPath1 = CProp.RegKeyPath1;
                            tmp.cbType1 = CProp.ValueType1;
                            tmp.valuename1 = CProp.Value_Name1;
                            tmp.datavalue1 = CProp.ValueData1;
                            tmp.regKeyPath2 = CProp.RegKeyPath2;
                            tmp.cbType2 = CProp.ValueType2;
                            tmp.valuename2 = CProp.Value_Name2;
                            tmp.datavalue2 = CProp.ValueData2;
                        }
                        // The flag is stored as bool.ToString text, "True" or "False".
                        // LoadSettingstoPropGrid compares against exactly "True".
                        tmp.deleteUncheckedValue = CProp.DeleteWhenUnchecked.ToString();
                        tmp.EditValue("Controls.xml", "CheckBox");
                        // The grid is reloaded from the file so it shows the values as they were
                        // cleaned and saved.
                        LoadSettingstoPropGrid();
                        panel1.Refresh();
                    }

                    #endregion
                }
                #region Button
                else if (SelectedObj is Button)
                {
                    Button obj = (Button)SelectedObj;
                    obj.Text = BtnProp.Caption;
                    RemoveRectHandle();//It didn't go through paint
                    SavetoXML tmp = new SavetoXML();
                    tmp.Info("Controls.xml", obj.Name);
                    if (tmp.strID == obj.Name)
                    {//Safeguard the XML file to a certain degree
                        tmp.strID = obj.Name;
                        tmp.strName = obj.Text;
                        tmp.LocationX = obj.Location.X;
                        tmp.LocationY = obj.Location.Y;
                        if (obj.Location.X < 0) tmp.LocationX = 0;
                        if (obj.Location.Y < 0) tmp.LocationY = 0;
                        // A button's size is saved from the grid, not from the control, and the
                        // control is resized to match further down.
                        tmp.Height = BtnProp.Height;
                        tmp.Width = BtnProp.Width;
                        // StartProcess and WindowStyle are stored as FilePath and WindowStyle on
                        // the element.
                        tmp.FilePath = BtnProp.StartProcess;
                        tmp.WindowStyle = BtnProp.WindowStyle;
                        tmp.EditValue("Controls.xml", "Button");
                    }
                    // The resize happens even when the ID check above failed, so the screen can
                    // differ from the file. Handles are redrawn at the new bounds unless
                    // cross-line mode is on.
                    obj.Width = BtnProp.Width;
                    obj.Height = BtnProp.Height;
                    if (CrossLine != true)
                    {
                        AddRectHandle(SelectedObj);
                    }
                }
                #endregion
                #region TextBox
                else if (SelectedObj is TextBox)
                {
                    TextBox obj = (TextBox)SelectedObj;
                    SavetoXML tmp = new SavetoXML();
                    tmp.Info("Controls.xml", obj.Name);
                    if (tmp.strID == obj.Name)
                    {//Safeguard the XML file to a certain degree
                        tmp.strID = obj.Name;
                        tmp.LocationX = obj.Location.X;
                        tmp.LocationY = obj.Location.Y;
                        if (obj.Location.X < 0) tmp.LocationX = 0;
                        if (obj.Location.Y < 0) tmp.LocationY = 0;
                        // Only width and the single registry key, type and name are saved for text
                        // boxes; there is no height.
                        tmp.Width = TxtProp.Width;
                        tmp.regKeyPath1 = TxtProp.RegKeyPath;
                        tmp.cbType1 = TxtProp.ValueType;
                        tmp.valuename1 = TxtProp.ValueName;
                        tmp.EditValue("Controls.xml", "TextBox");
                    }
                    obj.Width = TxtProp.Width;
                    panel1.Refresh();
                }
                #endregion
                #region Label
                else if (SelectedObj is Label)
                {
                    Label obj = (Label)SelectedObj;
                    // Labels save only their text and position.
                    obj.Text = LblProp.Caption;
                    SavetoXML tmp = new SavetoXML();
                    tmp.Info("Controls.xml", obj.Name);
                    if (tmp.strID == obj.Name)
                    {//Safeguard the XML file to a certain degree
                        tmp.strID = obj.Name;
                        tmp.strName = obj.Text;
                        tmp.LocationX = obj.Location.X;
                        tmp.LocationY = obj.Location.Y;
                        if (obj.Location.X < 0) tmp.LocationX = 0;
                        if (obj.Location.Y < 0) tmp.LocationY = 0;
                        tmp.EditValue("Controls.xml", "Label");
                    }
                    panel1.Refresh();
                }
                #endregion
                #region PictureBox
                else if (SelectedObj is PictureBox)
                {
                    PictureBox obj = (PictureBox)SelectedObj;
                    SavetoXML tmp = new SavetoXML();
                    tmp.Info("Controls.xml", obj.Name);
                    if (tmp.strID == obj.Name)
                    {//Safeguard the XML file to a certain degree
                        // An empty image path counts as no image. A picture box shows either a
                        // file or a registry value, never both.
                        if (PBprop.Image == "") PBprop.Image = null;
                        if (PBprop.Image != null)
                        {
                            // Choosing an image blanks the registry fields in the file and in the
                            // grid.
                            tmp.strID = obj.Name;
                            tmp.LocationX = obj.Location.X;
                            tmp.LocationY = obj.Location.Y;
                            if (obj.Location.X < 0) tmp.LocationX = 0;
                            if (obj.Location.Y < 0) tmp.LocationY = 0;
                            tmp.Width = PBprop.Width;
                            tmp.Height = PBprop.Height;
                            tmp.regKeyPath1 = "";
                            tmp.cbType1 = "";
                            tmp.valuename1 = "";
                            tmp.FilePath = PBprop.Image;
                            tmp.PictureBoxStyle = PBprop.PictureBoxStyle;
                            PBprop.RegPath = "";
                            PBprop.ValueType = "";
                            PBprop.ValueName = "";
                        }
                        else
                        {
                            // Without an image, the registry fields are saved, FilePath is stored
                            // as null and the grid's image is cleared.
                            tmp.strID = obj.Name;
                            tmp.LocationX = obj.Location.X;
                            tmp.LocationY = obj.Location.Y;
                            tmp.Width = PBprop.Width;
                            tmp.Height = PBprop.Height;
                            tmp.regKeyPath1 = PBprop.RegPath;
                            tmp.cbType1 = PBprop.ValueType;
                            tmp.valuename1 = PBprop.ValueName;
                            tmp.FilePath = null;
                            tmp.PictureBoxStyle = PBprop.PictureBoxStyle;
                            PBprop.Image = null;
                        }
                        // The refresh makes the grid show the fields cleared above.
                        PropGrid.Refresh();
                        tmp.EditValue("Controls.xml", "PictureBox");
                    }
                    RemoveRectHandle();//It didn't go through paint
                    // As with buttons, the control takes its size from the grid after the handles
                    // have been removed.
                    obj.Height = PBprop.Height;
                    obj.Width = PBprop.Width;
                    if (CrossLine != true)
                    {
                        AddRectHandle(SelectedObj);
                    }
                }
                #endregion
            }
        }
        #endregion
        #region Load Settings
        /// <summary>
        /// Fills the property object matching the current selection, or Tabprop for the page, and
        /// gives it to PropGrid. Text, position and size come from the live control, and registry
        /// and file settings come from the XML element. UpdateControlSettingstoXML calls this again
        /// after a check-box save so the grid shows the stored values.
        /// </summary>
        void LoadSettingstoPropGrid()
        {
            SavetoXML tmp = new SavetoXML();
            if (blmainForm == true)
            {
                // For the page, the caption and size come from the on-screen tab control and the
                // rest from the Form0 element.
                Tabprop.Name = tabPage1.Text;
                Tabprop.Height = tabControl1.Height;
                Tabprop.Width = tabControl1.Width;
                tmp.Info("Controls.xml", "Form0");
                // The author and program name are decrypted with ProgramGuid as the key, matching
                // how UpdateControlSettingstoXML encrypts them.
                Tabprop.Author = EncDec.Decrypt(tmp.Author, tmp.ProgramGuid);
                Tabprop.Copyright = tmp.Copyright;
                Tabprop.ProgIcon = tmp.ProgramIcon;
                Tabprop.LicenseAgreement = tmp.ProgramLicense;
                Tabprop.ProgName = EncDec.Decrypt(tmp.ProgramName, tmp.ProgramGuid);
                Tabprop.ProgVersion = tmp.ProgramVersion;
                PropGrid.SelectedObject = Tabprop;
                PropGrid.Refresh();
            }
            else
            {
                // With nothing selected the grid is left as it is.
                if (SelectedObj == null) return;
                // The element is looked up by the control's name. Every branch below assumes that
                // SelectedObj is a Control.
                tmp.Info("Controls.xml", ((Control)SelectedObj).Name);
                if (SelectedObj is Button)
                {
                    BtnProp.Caption = ((Control)SelectedObj).Text;
                    BtnProp.StartProcess = tmp.FilePath;
                    BtnProp.Height = ((Control)SelectedObj).Height;
                    BtnProp.Width = ((Control)SelectedObj).Width;
                    BtnProp.WindowStyle = tmp.WindowStyle;
                    BtnProp.X = ((Control)SelectedObj).Left;
                    BtnProp.Y = ((Control)SelectedObj).Top;
                    PropGrid.SelectedObject = BtnProp;
                    PropGrid.Refresh();
                }
                else if (SelectedObj is CheckBox)
                {
                    CProp.Caption = ((Control)SelectedObj).Text;
                    CProp.RegKeyPath1 = tmp.regKeyPath1;
                    CProp.ValueType1 = tmp.cbType1;
                    CProp.Value_Name1 = tmp.valuename1;
                    CProp.ValueData1 = tmp.datavalue1;
                    CProp.X = ((Control)SelectedObj).Left;
                    CProp.Y = ((Control)SelectedObj).Top;
                    // Only the exact string "True" sets the flag. Anything else, including null,
                    // loads the second key set from the file.
                    if (tmp.deleteUncheckedValue == "True")
                    {
                        CProp.DeleteWhenUnchecked = true;
                        CProp.RegKeyPath2 = "";
                        CProp.ValueType2 = "";
                        CProp.Value_Name2 = "";
                        CProp.ValueData2 = "";
                    }
                    else
                    {
                        CProp.DeleteWhenUnchecked = false;
                        CProp.RegKeyPath2 = tmp.regKeyPath2;
                        CProp.ValueType2 = tmp.cbType2;
                        CProp.Value_Name2 = tmp.valuename2;
                        CProp.ValueData2 = tmp.datavalue2;
                    }
                    PropGrid.SelectedObject = CProp;
                    PropGrid.Refresh();
                    // CheckProperties runs after the grid is filled, for check boxes, text boxes
                    // and picture boxes only.
                    CheckProperties();
                }
                else if (SelectedObj is TextBox)
                {

                    // The text box's grid name comes from the stored ID, not from the control.
                    TxtProp.Name = tmp.strID;
                    TxtProp.RegKeyPath = tmp.regKeyPath1;
                    TxtProp.ValueType = tmp.cbType1;
                    TxtProp.ValueName = tmp.valuename1;
                    TxtProp.Width = ((Control)SelectedObj).Width;
                    TxtProp.X = ((Control)SelectedObj).Left;
                    TxtProp.Y = ((Control)SelectedObj).Top;
                    PropGrid.SelectedObject = TxtProp;
                    PropGrid.Refresh();
                    CheckProperties();
                }
                else if (SelectedObj is Label)
                {
                    LblProp.Caption = ((Control)SelectedObj).Text;
                    LblProp.X = ((Control)SelectedObj).Left;
                    LblProp.Y = ((Control)SelectedObj).Top;
                    PropGrid.SelectedObject = LblProp;
                    PropGrid.Refresh();
                }
                else if (SelectedObj is PictureBox)
                {
                    PBprop.Name = tmp.strID;
                    PBprop.RegPath = tmp.regKeyPath1;
                    PBprop.ValueName = tmp.valuename1;
                    PBprop.ValueType = tmp.cbType1;
                    PBprop.Height = ((Control)SelectedObj).Height;
                    PBprop.Width = ((Control)SelectedObj).Width;
                    // The image path and the registry fields are both loaded, and whichever the
                    // file holds shows in the grid.
                    PBprop.Image = tmp.FilePath;
                    PBprop.PictureBoxStyle = tmp.PictureBoxStyle;
                    PBprop.X = ((Control)SelectedObj).Left;
                    PBprop.Y = ((Control)SelectedObj).Top;
                    PropGrid.SelectedObject = PBprop;
                    PropGrid.Refresh();
                    CheckProperties();
                }
            }
        }
        #endregion

        #region Paint
        /// <summary>
        /// Repaints the selection marks, and only when posx and posy are both non-zero. While
        /// nothing is being dragged, multi-selected, resized or edited as the page, handles go on
        /// SelectedObj. In page mode white handles go on tabControl1 instead, drawn through
        /// panel3's graphics. Guide lines are drawn last so they sit on top.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            if (posx != 0 && posy != 0)
            {
                if ((DragStarted != true) && (MultiSelectForDrag != true) && (blmainForm != true) && (cStartResize != true))
                {
                    if (CrossLine != true)
                    {
                        AddRectHandle(SelectedObj);
                    }
                }
                else
                {
                    // While Ctrl is held or a multi-drag is in progress, no single-control handles
                    // are drawn.
                    if ((CtrlPress == true) | (MultiDragDown == true))
                    {
                    }
                    else if ((blmainForm == true) && (TabResize != true)  && (ChangesMade != true))
                    {
                        RemoveRectHandle();
                        // The page's handles are drawn with panel3's graphics because tabControl1
                        // is not on panel1.
                        AddRectHandle(tabControl1, Color.White, Color.White, panel3.CreateGraphics());
                    }
                }
                if (SelectedObj != null && DragSuccess != true)
                {
                    // A ';' in the selection's Tag marks a multi-selection, whose handles
                    // MultiAddRectHandle draws instead.
                    if (((Control)SelectedObj).Tag.ToString().IndexOf(";") > -1 && blMultiHandlesRemove != true && MultiSelectForDrag == true)
                    {
                        MultiAddRectHandle();
                    }
                }
                if (CrossLine == true)
                {
                    DrawLinesBox();
                }
            }
        }

        /// <summary>
        /// Draws handles around the control's bounds through RectHandle, with Line as the outer
        /// colour and black in between. It records those bounds as the ones last drawn so they can
        /// be painted over later. A null sender draws nothing and changes no state.
        /// </summary>
        void AddRectHandle(object sender, Color Fill, Color Line, Graphics g)
        {
            if (sender != null)
            {
                {
                    RectHandle(sender, Fill, Color.Black, Line,
                        ((Control)sender).Left, ((Control)sender).Top, ((Control)sender).Width, ((Control)sender).Height, g);
                    PrevRectHandleX = ((Control)sender).Left;
                    PrevRectHandleY = ((Control)sender).Top;
                    PrevRectHandleW = ((Control)sender).Width;
                    PrevRectHandleH = ((Control)sender).Height;
                }
                blHideRectHandle = false;
            }
        }
        /// <summary>
        /// Draws on panel1 with a gray line. Clearing blmainForm means that selecting a control
        /// leaves page-editing mode.
        /// </summary>
        void AddRectHandle(object sender, Color Fill)
        {
            AddRectHandle(sender, Fill, Color.Gray, panel1.CreateGraphics());
            blmainForm = false;
        }
        /// <summary>
        /// Plain selection: light-yellow fill on panel1.
        /// </summary>
        void AddRectHandle(object sender)
        {
            AddRectHandle(sender, Color.LightYellow);
            blmainForm = false;
        }

        // Where the guide lines were last drawn (-1 for none), so that ClearCrossLines can erase
        // them.
        int GuideX = -1, GuideY = -1;

        /// <summary>
        /// Erases the guide lines by drawing over them in the page's background colour, as
        /// RemoveRectHandle does with the handles.
        /// </summary>
        void ClearCrossLines()
        {
            Graphics g = panel1.CreateGraphics();
            Pen pen = new Pen(panel1.BackColor);
            // Only lines that were actually recorded are painted over.
            if (GuideX >= 0) g.DrawLine(pen, GuideX, 0, GuideX, panel1.Height);
            if (GuideY >= 0) g.DrawLine(pen, 0, GuideY, panel1.Width, GuideY);
            g.Dispose();
            // The recorded positions are reset so a second call draws nothing, and AllClear tells
            // other code that no guides remain.
            GuideX = -1;
            GuideY = -1;
            AllClear = true;
        }

        /// <summary>
        /// Draws a vertical guide line at x and a horizontal one at y across the page. -1 draws no
        /// line.
        /// </summary>
        void DrawGuideLines(int x, int y)
        {
            Graphics g = panel1.CreateGraphics();
            Pen pen = new Pen(Color.Red);
            pen.DashStyle = DashStyle.Dash;
            // Each line spans the whole panel at the moment of drawing; a value below 0 skips that
            // line.
            if (x >= 0) g.DrawLine(pen, x, 0, x, panel1.Height);
            if (y >= 0) g.DrawLine(pen, 0, y, panel1.Width, y);
            g.Dispose();
            // Only the latest positions are recorded, so earlier guide lines must be cleared with
            // ClearCrossLines before drawing new ones, or they can no longer be erased.
            GuideX = x;
            GuideY = y;
            AllClear = false;
        }

        /// <summary>
        /// Cross-line mode: a horizontal and a vertical line through posx,posy.
        /// </summary>
        void DrawLinesBox()
        {
            // Both lines go through the current pointer position held in posx and posy.
            DrawGuideLines(posx, posy);
        }

        /// <summary>
        /// While a control is dragged without cross-lines, shows its x,y in tsbLoc and draws a
        /// guide line where its left or top edge lines up with a corner in StrCoor.
        /// </summary>
        void TrackingCoor()
        {
            // StrCoor holds ';'-separated "x,y" corners, and each axis is matched separately
            // against every corner. For example, with "10,20;40,80;" and the control at 40,20, x
            // matches the second corner and y the first, so both lines are drawn.
            Control ctrl = (Control)SelectedObj;
            tsbLoc.Text = ctrl.Left.ToString() + "," + ctrl.Top.ToString();
            int x = -1;
            int y = -1;
            foreach (string corner in StrCoor.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xy = corner.Split(',');
                // A malformed entry makes int.Parse throw, and an entry without a comma throws on
                // xy[1].
                if (int.Parse(xy[0]) == ctrl.Left) x = ctrl.Left;
                if (int.Parse(xy[1]) == ctrl.Top) y = ctrl.Top;
            }
            // When neither axis matches, both values stay -1. Nothing is drawn, but the recorded
            // positions become -1 and AllClear is set to false.
            DrawGuideLines(x, y);
        }
        #endregion
    }
}
