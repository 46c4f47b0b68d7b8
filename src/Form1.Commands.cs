/*
 * Handles the designer window's commands and input: dragging tool buttons onto the design page,
 * drawing selection handles, resizing the page by its edges, nudging controls with the arrow keys,
 * and the preview, build-mode and shortcut commands. Many handlers share form-level flags
 * (DragToolBar, DragSuccess, TabResize, the cResize flags, PropGridClick, MultiSelectForDrag): one
 * handler sets a flag and another reads it later in the same gesture. Stored layout and mode are
 * handled through a fresh SavetoXML each time, with Info called before its fields are read and
 * EditValue called after they are set. A preview starts a second copy of the same executable and
 * locks the editor until that process's Exited handler runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace TweakerIDE
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Draws eight 6-pixel handles at the corners and edge midpoints of a control's bounds,
        /// then dotted lines joining them at half a handle's distance outside the bounds. Example:
        /// a control at (100,50), 80x40, gives handle columns 94, 137 and 180 and rows 44, 67 and
        /// 90. The Graphics passed in is disposed at the end, so callers hand over one they don't
        /// use again.
        /// </summary>
        void RectHandle(object sender, System.Drawing.Color Fill, System.Drawing.Color Border, System.Drawing.Color Dots, int ControlLeft, int ControlTop, int ControlWidth, int ControlHeight, Graphics g)
        {
            int size = 6;
            // Gap between the control's edge and its handles; at 0 the handles sit just outside
            // the bounds.
            int l = 0;
            int x = ControlLeft - (l + size);
            int x2 = (ControlWidth / 2) + ControlLeft - size / 2;
            int x3 = ControlLeft + ControlWidth + l;
            int y = ControlTop - l - size;
            int y2 = ControlTop + (ControlHeight / 2) - (size / 2);
            int y3 = ControlTop + ControlHeight + l;
            
            for (int i = 0; i < 8; i++)
            {
                // Handles run clockwise from the top-left corner: top-middle, top-right,
                // right-middle, bottom-right, bottom-middle, bottom-left, left-middle.
                int[] xtab = new int[8] { x, x2, x3, x3, x3, x2, x, x };
                int[] ytab = new int[8] { y, y, y, y2, y3, y3, y3, y2 };
                Rectangle controlHandle = new Rectangle(xtab[i], ytab[i], size, size);
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Fill)) g.FillRectangle(brush, controlHandle);
                using (System.Drawing.Pen pen = new System.Drawing.Pen(Border)) g.DrawRectangle(pen, controlHandle);
            }

            // One pixel on and one off, which gives the dotted outline.
            float[] dashValues = { 1, 1, 1, 1 };
            Pen dotPen = new Pen(Dots, 1);
            dotPen.DashPattern = dashValues;

            // Each edge is drawn in two pieces that stop half a handle short of the midpoint, so
            // the line doesn't cross the middle handle.
            g.DrawLine(dotPen, ControlLeft - l, ControlTop - (size / 2 + l), ControlLeft + ControlWidth / 2 - size / 2, ControlTop - (size / 2 + l));
            g.DrawLine(dotPen, ControlLeft + ControlWidth / 2 + size / 2, ControlTop - (size / 2 + l), ControlLeft + ControlWidth + 1, ControlTop - (size / 2 + l));
            g.DrawLine(dotPen, ControlLeft - l, ControlHeight + ControlTop + size / 2 + l, ControlLeft + ControlWidth / 2 - size / 2, ControlHeight + ControlTop + size / 2 + l);
            g.DrawLine(dotPen, ControlLeft + ControlWidth / 2 + size / 2, ControlHeight + ControlTop + size / 2 + l, ControlLeft + ControlWidth + l, ControlHeight + ControlTop + size / 2 + l);
            
            // Same split for the left and right edges, around the middle-left and middle-right
            // handles.
            g.DrawLine(dotPen, ControlLeft - (size / 2 + l), ControlTop - l, ControlLeft - (size / 2 + l), ControlTop + ControlHeight / 2 - size / 2);
            g.DrawLine(dotPen, ControlLeft - (size / 2 + l), ControlTop + ControlHeight / 2 + size / 2, ControlLeft - (size / 2 + l), ControlTop + ControlHeight + l);
            g.DrawLine(dotPen, ControlWidth + ControlLeft + size / 2 + l, ControlTop - l, ControlWidth + ControlLeft + size / 2 + l, ControlTop + ControlHeight / 2 - size / 2);
            g.DrawLine(dotPen, ControlWidth + ControlLeft + size / 2 + l, ControlTop + ControlHeight / 2 + size / 2, ControlWidth + ControlLeft + size / 2 + l, ControlTop + ControlHeight + l);

            dotPen.Dispose();
            g.Dispose();
        }

        void AllControls_Click(object sender, EventArgs e)
        {
        }

        private void tsbAddButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Lets panel1_DragEnter accept the drag only when it comes from a tool button.
            DragToolBar = true;
            ToolStripButton tsb = (ToolStripButton)sender;
            // DoDragDrop blocks until the drag ends. DragSuccess and PrevPointx/PrevPointy are
            // read only after it returns, so they reflect this drag. The drag is started from the
            // tool strip itself, because Mono's ToolStripItem.DoDragDrop returns without one.
            toolStrip1.DoDragDrop(tsbAddButton, DragDropEffects.Copy);
            RemoveRectHandle();
            
            // A drop on the page places the new control at the drop point moved by (-35,-20), so a
            // drop at (100,80) creates it at (65,60).
            if (DragSuccess)
            {
                CreateSControl(PrevPointx - 35, PrevPointy - 20, tsb.Tag.ToString());
                UpdateCoor();
                // Both flags are reset, so the next press starts with a clean state.
                DragSuccess = false;
                DragToolBar = false;
            }
            else
            {
                RemoveRectHandle();
                // A click without a drop still adds a control, placed beside the current selection
                // so it doesn't land exactly on top of it.
                if (SelectedObj != null)
                {
                    if (SelectedObj is PictureBox)
                    {
                        // A picture box gets the new control to its right: 15 pixels past its
                        // right edge and 20 below its top.
                        CreateSControl(((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 15, ((Control)SelectedObj).Top + 20, tsb.Tag.ToString());
                    }
                    else
                    {
                        CreateSControl(((Control)SelectedObj).Left + 15, ((Control)SelectedObj).Top + 20, tsb.Tag.ToString());
                    }

                }
                else
                {
                    // With nothing selected, the control goes near the page's top-left corner.
                    CreateSControl(15, 20, tsb.Tag.ToString());
                }
                UpdateCoor();
                DragToolBar = false;
            }
        }

        private void tsbAddButton_DoubleClick(object sender, EventArgs e)
        {

        }

        private void AllControls_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release clears CtrlPress, not only the Ctrl key itself.
            CtrlPress = false;
        }

        private void AllControls_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        /// <summary>
        /// Redraws handles around every control in the multi-selection. Members are recognized by a
        /// ';' in their Tag after the first character. The focused member gets the default handle
        /// colors and the others get gray.
        /// </summary>
        void MultiAddRectHandle()
        {
            if (MultiSelectForDrag)
            {
                foreach (Control ctrl in this.panel1.Controls)
                {
                    if (ctrl.Tag != null)
                    {
                        if (ctrl.Tag.ToString().IndexOf(";") > 0)
                        {
                            if (ctrl.Focused)
                            {
                                AddRectHandle(ctrl);
                            }
                            else
                            {
                                AddRectHandle(ctrl, Color.Gray);
                            }
                        }
                    }
                }
                // Marks the multi-selection handles as drawn again.
                blMultiHandlesRemove = false;
            }
        }

        private void panel1_DragDrop(object sender, DragEventArgs e)
        {
            // Redraws the multi-selection handles and flags a multi drag before the drop point is
            // recorded.
            MultiAddRectHandle();
            MultiDragDown = true;
            // tsbAddButton_MouseDown reads these after DoDragDrop returns: the drop point, in
            // panel1's coordinates, is where the new control lands.
            Point DropPoint = panel1.PointToClient(new Point(e.X, e.Y));
            PrevPointx = DropPoint.X;
            PrevPointy = DropPoint.Y;
            DragSuccess = true;
        }

        /// <summary>
        /// The page takes only a tool button that tsbAddButton_MouseDown is dragging.
        /// </summary>
        private void panel1_DragEnter(object sender, DragEventArgs e)
        {
            if (DragToolBar) e.Effect = DragDropEffects.Copy;
        }

        private void panel3_MouseMove(object sender, MouseEventArgs e)
        {
            // While a resize is running, the cursor shape chosen on the first move decides which
            // dimension follows the mouse. The 3-pixel offset keeps the border strip under the
            // pointer: with Left 10 and e.X 413, the width becomes 400.
            if (TabResize)
            {
                if (cResizeR && panel3.Cursor == Cursors.SizeWE)
                {
                    tabControl1.Width = e.X - tabControl1.Left - 3;
                    if (!AllClear)
                    {
                        ClearCrossLines();
                    }
                    // Marks the page as resized, so panel3_MouseUp saves the new size.
                    ChangesMade = true;
                }
                else if (cResizeB && panel3.Cursor == Cursors.SizeNS)
                {
                    tabControl1.Height = e.Y - tabControl1.Top - 3;
                    if (!AllClear)
                    {
                        ClearCrossLines();
                    }
                    ChangesMade = true;
                }
                else if (cResizeBR && panel3.Cursor == Cursors.SizeNWSE)
                {
                    tabControl1.Height = e.Y - tabControl1.Top - 3;
                    tabControl1.Width = e.X - tabControl1.Left - 3;
                    if (!AllClear)
                    {
                        ClearCrossLines();
                    }
                    ChangesMade = true;
                }
            }
            
            // Right resize strip: the columns 3 to 5 pixels past the tab control's right edge,
            // down to 3 pixels above its bottom.
            if (e.X >= tabControl1.Left + tabControl1.Width + 3 && e.X <= tabControl1.Left + tabControl1.Width + 5 && e.Y <= tabControl1.Top + tabControl1.Height - 3)
            {
                // Resize cursors are offered only while blmainForm is set. panel3_MouseDown sets
                // it on a press outside the strips.
                if (blmainForm)
                {
                    panel3.Cursor = Cursors.SizeWE;
                    cResizeR = true;
                }
            }
            else if (e.Y >= tabControl1.Top + tabControl1.Height + 3 && e.Y <= tabControl1.Top + tabControl1.Height + 5 && e.X <= tabControl1.Left + tabControl1.Width - 3)
            {
                if (blmainForm)
                {
                    panel3.Cursor = Cursors.SizeNS;
                    cResizeB = true;
                }
            }
            else if (
                (e.X >= tabControl1.Left + tabControl1.Width + 3 && !(e.X > tabControl1.Left + tabControl1.Width + 5))
                |
                (e.Y <= tabControl1.Top + tabControl1.Height + 3 && (e.Y >= tabControl1.Top + tabControl1.Height + 3 && e.Y <= tabControl1.Top + tabControl1.Height + 5 && !(e.X > tabControl1.Left + tabControl1.Width + 3)))
                )
            {
                if (blmainForm)
                {
                    panel3.Cursor = Cursors.SizeNWSE;
                    cResizeBR = true;
                }
            }
            else
            {
                // Leaving the strips resets only the cursor; the cResize flags stay set until
                // panel3_MouseUp.
                panel3.Cursor = Cursors.Default;
            }
        }

        private void panel3_MouseDown(object sender, MouseEventArgs e)
        {
            // Uses the same three zones as panel3_MouseMove to decide whether a press starts a
            // page resize.
            if (e.X >= tabControl1.Left + tabControl1.Width + 3 && e.X <= tabControl1.Left + tabControl1.Width + 5 && e.Y <= tabControl1.Top + tabControl1.Height - 3)
            {
                if (blmainForm)
                {
                    // Handles are removed and both panels repainted, so no old selection marks
                    // stay while the page changes size.
                    RemoveRectHandle();
                    TabResize = true;
                    panel1.Refresh();
                    panel3.Refresh();
                }
            }
            else if (e.Y >= tabControl1.Top + tabControl1.Height + 3 && e.Y <= tabControl1.Top + tabControl1.Height + 5 && e.X <= tabControl1.Left + tabControl1.Width - 3)
            {
                if (blmainForm)
                {
                    RemoveRectHandle();
                    TabResize = true;
                    panel1.Refresh();
                    panel3.Refresh();
                }
            }
            else if (
               (e.X >= tabControl1.Left + tabControl1.Width + 3 && !(e.X > tabControl1.Left + tabControl1.Width + 5))
               |
               (e.Y <= tabControl1.Top + tabControl1.Height + 3 && (e.Y >= tabControl1.Top + tabControl1.Height + 3 && e.Y <= tabControl1.Top + tabControl1.Height + 5 && !(e.X > tabControl1.Left + tabControl1.Width + 3)))
          )
            {
                if (blmainForm)
                {
                    RemoveRectHandle();
                    TabResize = true;
                    panel1.Refresh();
                    panel3.Refresh();
                }
            }
            else blmainForm = true;
        }

        private void panel3_MouseUp(object sender, MouseEventArgs e)
        {
            // Every release ends any resize and clears all three direction flags.
            cResizeR = false;
            cResizeB = false;
            cResizeBR = false;
            TabResize = false;
            // Only a release after an actual size change pushes the new size to the property grid
            // and the XML. Then the handles are redrawn around the tab control in white.
            if (ChangesMade)
            {
                ChangesMade = false;
                panel3.Cursor = Cursors.Default;
                LoadSettingstoPropGrid();
                UpdateControlSettingstoXML();
                RemoveRectHandle();
                AddRectHandle(tabControl1, Color.White, Color.White, panel3.CreateGraphics());
            }
        }

        /// <summary>
        /// Runs when the preview process ends, or is called directly when a preview fails to start
        /// or the window closes during one. It leaves build mode, undoes preview-only settings,
        /// unlocks the editor and stores the current sizes.
        /// </summary>
        private void ObjShow_Exited(object sender, EventArgs e)
        {
            BuildState(false);
            SavetoXML sav = new SavetoXML();
            sav.Info("Controls.xml", "Form0");
            // ViewOnly is written as true only by tsbView_Click, so this cleanup happens only
            // after a preview.
            if (sav.ViewOnly)
            {
                RestoreEntriesMade();
                // Removes the registry subkey under the current user that the preview mode used.
                DeleteSubKey(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\View");
            }
            toolStrip1.Enabled = true;
            tabControl1.Enabled = true;
            PropGrid.Enabled = true;
            tsbView.Enabled = true;
            tsbBuild.Enabled = true;
            tsbDelete.Enabled = true;
            // The mode button is enabled only while a preview runs, and Form1_FormClosed relies on
            // that.
            tsbMode.Enabled = false;
            tsbCrossLine.Enabled = true;
            this.Focus();
            // The saved preview mark and sizes are cleared and stored after the cleanup, so the
            // next start sees edit mode.
            sav.ViewOnly = false;
            sav.Height = tabControl1.Height;
            sav.Width = tabControl1.Width;
            sav.IDEHeight = this.Height;
            sav.IDEWidth = this.Width;
            sav.EditValue("Controls.xml", "Build");
        }

        /// <summary>
        /// Preview: marks build mode, saves the layout, stores the sizes with ViewOnly set, then
        /// starts a second copy of this executable and locks the editor until it exits.
        /// </summary>
        private void tsbView_Click(object sender, EventArgs e)
        {
            BuildState(true);
            saveToolStripButton_Click_1(sender,EventArgs.Empty);
            // Pending messages are processed and a short pause follows, so the save finishes
            // before the settings are read again.
            Application.DoEvents();
            System.Threading.Thread.Sleep(500);
            SavetoXML sav = new SavetoXML();
            sav.Info("Controls.xml", "Form0");
            sav.Height = tabControl1.Height;
            sav.Width = tabControl1.Width;
            sav.IDEHeight = this.Height;
            sav.IDEWidth = this.Width;
            sav.ViewOnly = true;
            sav.EditValue("Controls.xml", "Build");

            // The preview is this same program, started from its own folder, so it reads the same
            // settings file.
            ObjShow.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.FriendlyName;
            ObjShow.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Exited is raised on this form's UI thread, so the handler can touch controls
            // directly.
            ObjShow.SynchronizingObject = this;
            // Taken off first, so a second preview runs the handler once, not twice.
            ObjShow.Exited -= new EventHandler(ObjShow_Exited);
            ObjShow.Exited += new EventHandler(ObjShow_Exited);
            ObjShow.EnableRaisingEvents = true;
            try
            {
                ObjShow.Start();
                tsbMode.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // No preview runs, so nothing will exit: its end is handled here, which unlocks
                // the editor and takes back the build and preview marks.
                ObjShow_Exited(sender, EventArgs.Empty);
                return;
            }
            toolStrip1.Enabled = false;
            tabControl1.Enabled = false;
            PropGrid.Enabled = false;
            tsbView.Enabled = false;
            tsbBuild.Enabled = false;
            openToolStripButton.Enabled = false;
            tsbDelete.Enabled = false;
            tsbMode.Enabled = true;
            tsbCrossLine.Enabled = false;
        }

        /// <summary>
        /// Writes the build flag to the stored settings. Entering build mode also records the IDE
        /// size and, when backup is enabled, checks the program's registry Version value against
        /// ProgramVersion. A missing value clears Accept. A value that differs, compared trimmed
        /// and case-insensitively, also clears Accept and assigns a new braced GUID to ProgramGuid.
        /// Any exception is swallowed, so a failure leaves the stored values as they were.
        /// </summary>
        void BuildState(bool State)
        {
            try
            {
                SavetoXML sv = new SavetoXML();
                sv.Info("Controls.xml", "Form0");
                sv.strID = tabPage1.Name;
                sv.TabCaption = tabPage1.Text;
                if (State)
                {
                    sv.IDEHeight = this.Height;
                    sv.IDEWidth = this.Width;

                    if (BackupIsEnabled())
                    {
                        if (Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + sv.ProgramGuid, "Version", null) == null)
                        {
                            sv.Accept = false;
                        }
                        else
                        {
                            if (Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\RegDevelop\Default\" + sv.ProgramGuid, "Version", null).ToString().Trim().ToLower() != sv.ProgramVersion.Trim().ToLower())
                            {
                                sv.ProgramGuid = "{" + Guid.NewGuid().ToString() + "}";
                                sv.Accept = false;
                            }
                        }
                    }
                }               
                // The build flag and any Accept or GUID changes are written in the same EditValue
                // call.
                sv.Build = State;
                sv.EditValue("Controls.xml", "Build");
            }
            catch { }
        }

        private void tsbCrossLine_Click(object sender, EventArgs e)
        {
            // Toggles the cross-line overlay on the design page; the button turns red while the
            // overlay is on.
            if (!CrossLine)
            {
                tsbCrossLine.BackColor = Color.Red;
                panel1.Refresh();
                CrossLine = true;
            }
            else
            {
                CrossLine = false;
                // Copying the build button's color restores the normal toolbar background.
                tsbCrossLine.BackColor = tsbBuild.BackColor;
                panel1.Refresh();
            }
        }

        /// <summary>
        /// Each of these link handlers opens a fixed web page with the system's default handler.
        /// </summary>
        private void lnkDraraRen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://devblog.example/2009/04/regdevelop-part-1-introduction-and.html");
        }

        private void lnkWinBubble_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://devblog.example/2007/11/winbubbles-features-gap.html");
        }

        private void lnkAuthorSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://devblog.example");
        }

        private void lblUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://devblog.example/2009/04/regdevelop-part-1-introduction-and.html");
        }

        /// <summary>
        /// Snaps the window back to the stored page size plus a fixed frame: 32 wider and 74
        /// taller. Stored 350x260 gives a 382x334 window. Only the height is compared, so a drag
        /// that changes only the width is left as it is.
        /// </summary>
        private void Form1_ResizeEnd(object sender, EventArgs e)
        {
            SavetoXML sv = new SavetoXML();
            sv.Info("Controls.xml", "Form0");
            if (this.Height != sv.Height + 74)
            {
                this.Width = sv.Width + 32;
                this.Height = sv.Height + 74;
            }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // An enabled mode button means a preview is still running. Its exit handling runs
            // first, then the process is killed, its handler taken off: this window is gone by
            // the time the kill would raise it.
            if (tsbMode.Enabled)
            {
                ObjShow_Exited(sender, EventArgs.Empty);
                ObjShow.Exited -= new EventHandler(ObjShow_Exited);
                ObjShow.Kill();
            }
            // Sizes are stored only from a normal window, so a maximized or minimized size is
            // never saved. The page is kept to at least 350x260: a 200-pixel-high page is stored
            // as 260.
            if (this.WindowState == FormWindowState.Normal)
            {
                SavetoXML sv = new SavetoXML();
                sv.Info("Controls.xml", "Form0");
                sv.IDEHeight = this.Height;
                sv.IDEWidth = this.Width;
                if (tabControl1.Height > 259)
                {
                    sv.Height = tabControl1.Height;
                }
                else
                {
                    sv.Height = 260;
                }
                if (tabControl1.Width > 349)
                {
                    sv.Width = tabControl1.Width;
                }
                else
                {
                    sv.Width = 350;
                }
                sv.EditValue("Controls.xml", "Build");
            }
        }

        private void tsbSample_Click(object sender, EventArgs e)
        {
            Process.Start("http://tools-site.example/2009/05/regdevelop-sample-applications-tips-and.html");
        }

        /// <summary>
        /// Keyboard shortcuts for the designer. Arrow keys, Delete and F5 act only while the
        /// property grid has not taken focus and, for the arrows and Delete, only when a control is
        /// selected. The return value tells WinForms whether the key was consumed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            // The stored settings are read on every key press, because Build and Accept decide
            // what F12, F5 and Delete do.
            SavetoXML sv = new SavetoXML();
            sv.Info("Controls.xml", "Form0");

            switch (keyData)
            {
                case Keys.Right:
                    if (!PropGridClick)
                    {
                        if (SelectedObj != null)
                        {

                            // With a multi-selection, the selected control moves through the loop
                            // below as a member, not here, so it moves only once.
                            if (!MultiSelectForDrag)
                            {
                                ((Control)(SelectedObj)).Left += 1;
                            }

                            // Each control whose Tag contains ';' moves with the selection by one
                            // pixel.
                            foreach (Control Ctrl in panel1.Controls)
                            {
                                if (Ctrl.Tag.ToString().IndexOf(";") > -1)
                                {
                                    Ctrl.Left += 1;
                                }
                            }
                            // Enabling the save button marks the layout as unsaved, which
                            // Form1_FormClosing checks.
                            this.saveToolStripButton.Enabled = true;
                            panel1.Refresh();
                            handled = true;
                        }
                    }
                    break;

                case Keys.Left:
                    if (!PropGridClick)
                    {
                        if (SelectedObj != null)
                        {

                            if (!MultiSelectForDrag)
                            {
                                ((Control)(SelectedObj)).Left -= 1;
                            }

                            foreach (Control Ctrl in panel1.Controls)
                            {
                                if (Ctrl.Tag.ToString().IndexOf(";") > -1 && MultiSelectForDrag)
                                {
                                    Ctrl.Left -= 1;
                                }
                            }
                            this.saveToolStripButton.Enabled = true;
                            handled = true;
                            panel1.Refresh();
                        }
                    }
                    break;

                case Keys.Up:
                    if (!PropGridClick)
                    {
                        if (SelectedObj != null)
                        {

                            if (!MultiSelectForDrag)
                            {
                                ((Control)(SelectedObj)).Top -= 1;
                            }

                            foreach (Control Ctrl in panel1.Controls)
                            {
                                if (Ctrl.Tag.ToString().IndexOf(";") > -1)
                                {
                                    Ctrl.Top -= 1;
                                }
                            }
                            this.saveToolStripButton.Enabled = true;
                            handled = true;
                            panel1.Refresh();
                        }
                    }
                    break;

                case Keys.Down:
                    if (!PropGridClick)
                    {
                        if (SelectedObj != null)
                        {

                            if (!MultiSelectForDrag)
                            {
                                ((Control)(SelectedObj)).Top += 1;
                            }

                            foreach (Control Ctrl in panel1.Controls)
                            {
                                if (Ctrl.Tag.ToString().IndexOf(";") > -1)
                                {
                                    Ctrl.Top += 1;
                                }
                            }
                            this.saveToolStripButton.Enabled = true;
                            handled = true;
                            panel1.Refresh();
                        }
                    }
                    break;
                    
                // F12 switches between build and IDE mode by storing the new flag, starting a
                // fresh copy of the program and closing this one. Entering build mode needs
                // Accept; without it the key is consumed and nothing happens.
                case Keys.F12:
                    if (!sv.Build)
                    {
                        if (sv.Accept)
                        {
                            BuildState(true);
                            MessageBox.Show("The Application will now switch to BUILD Mode. Please wait...","RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            handled = true;
                            return handled;
                        }
                    }
                    else
                    {
                        BuildState(false);
                        MessageBox.Show("The Application will now switch to IDE Mode. Please wait...", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.FriendlyName);
                    this.Close();
                    break;
                // F5 runs the preview, as the toolbar button does, but only outside build mode.
                case Keys.F5:
                    if (!sv.Build)
                    {
                        tsbView_Click(SelectedObj, EventArgs.Empty);    
                    }
                    handled = true;
                    break;
                // F2 asks for confirmation, then runs a script by a path relative to the working
                // directory. A start failure is shown, not thrown.
                case Keys.F2:
                    try
                    {
                        if (MessageBox.Show("This option will create a Restore Point For Backup. Do you want to Continue?", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            Process.Start("tools\\default\\Restorepoint.vbs");
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    handled = true;
                    break;

                case Keys.Delete:
                    if (!sv.Build)
                    {
                        // With the property grid focused or nothing selected, this returns false
                        // without deleting.
                        if (PropGridClick | SelectedObj == null) return handled;
                        tsbDelete_Click(SelectedObj, EventArgs.Empty);
                    }
                    handled = true;
                    break;
            }
            return handled;
        }

        

        private void PropGrid_Enter(object sender, EventArgs e)
        {
            // From here on, ProcessCmdKey leaves the arrow keys and Delete to the property grid.
            PropGridClick = true;
            // With no control selected, the grid shows the page's own properties. One combined
            // note appears when both the author and program names still hold their initial values,
            // and otherwise one note for each name that does.
            if (SelectedObj == null)
            {
                if (Tabprop.Author.Trim().ToLower() == "invalid" && Tabprop.ProgName.Trim().ToLower() == "myprogram")
                {
                    MessageBox.Show("Note: You can only change the Author's Name and Program Name once. Be careful, Finalized it first and put the correct name.", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (Tabprop.Author.Trim().ToLower() == "invalid")
                    {
                        MessageBox.Show("Note: You can only change the Author's Name once. Be careful and put the correct name.", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    if (Tabprop.ProgName.Trim().ToLower() == "myprogram")
                    {
                        MessageBox.Show("Note: You can only input or change the Program Name once. Finalized it first.", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ControlArray_Changed(object sender, EventArgs e)
        {
            // Marks a pending change: the apply button turns red, the changed control's Tag
            // becomes "click", and a check box also turns yellow.
            this.BtnApply.ForeColor = Color.Red;
            ((Control)sender).Tag = "click";
            if (sender is CheckBox)
            {
                ((CheckBox)sender).BackColor = Color.Yellow;
            }
        }

        private void helpToolStripButton1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("The help documentations needs to be read online. This will help the author in the maintenance of the site and softwares.\r\n\r\nDo you want to continue?", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                Process.Start("http://devblog.example/2009/04/regdevelop-part-1-introduction-and.html");
            }
        }

        /// <summary>
        /// Runs a named system command, matched trimmed and case-insensitively. Unknown names do
        /// nothing.
        /// </summary>
        private void LaunchCommand(string StrCommand)
        {
            if (StrCommand.ToLower().Trim() == "monitoroff")
            {
                if (!MonOff()) MessageBox.Show("Error turning off your monitor","Regdevelop", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (StrCommand.ToLower().Trim() == "opencd")
            {
                OpenCloseCD(true);
            }
            else if (StrCommand.ToLower().Trim() == "closecd")
            {
                OpenCloseCD(false);
            }
        }

        void OpenCloseCD(bool cdopen)
        {
            try
            {
                if (cdopen)
                {
                    // Sends an MCI command string to the CD audio device. The return code is not
                    // checked.
                    mciSendStringA("set CDAudio door open", "", 127, 0);
                }
                else
                {
                    mciSendStringA("set CDAudio door closed", "", 0, 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Win32 system-command message and its monitor-power command, used by MonOff.
        /// </summary>
        const int WM_SYSCOMMAND = 0x0112;
        const int SC_MONITORPOWER = 0xF170;

        [DllImport("user32.dll")]
        static extern bool HideCaret(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern int SendMessage(int hWnd, int Msg, int wParam, int lParam);

        [DllImport("winmm.dll")]
        static extern int mciSendStringA(string lpstrCommand, string lpstrReturnString, int uReturnLength, int hwndCallback);

        /// <summary>
        /// Sends the monitor-power system command to this window with 2, which asks for the display
        /// to be turned off. It returns false only if the call throws; the result of SendMessage is
        /// ignored.
        /// </summary>
        bool MonOff()
        {
            try
            {
                SendMessage(this.Handle.ToInt32(), WM_SYSCOMMAND, SC_MONITORPOWER, 2);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The save button's enabled state works as the unsaved-changes flag, so it is disabled
        /// once the layout is saved.
        /// </summary>
        private void saveToolStripButton_Click_1(object sender, EventArgs e)
        {
            tsslblControlInformation.Text = "Saving...";
            SaveMultiMoveSizeProp();
            this.saveToolStripButton.Enabled = false;
            tsslblControlInformation.Text = "Welcome to IDE for Geeks!";
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves only after a Yes. No closes without saving, and the close can't be cancelled
            // here.
            if (saveToolStripButton.Enabled)
            {
                if (MessageBox.Show("The settings has been change.\r\n\r\nDo you want to save it first before closing the application?", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    saveToolStripButton_Click_1(sender, EventArgs.Empty);
                }
            }
        }

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            // Creating a new project only opens a web page after confirmation; no local state
            // changes.
            if (MessageBox.Show("For security reasons please download again the zip file. Do you want to proceed?", "Create New", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Process.Start("http://devblog.example/2009/04/regdevelop-not-just-for-programmers-but.html");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base form's own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
