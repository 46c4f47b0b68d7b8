/*
 * Lets the user edit the design page panel1 with mouse and keyboard. The user can pick a control,
 * move or resize it, mark several with Ctrl or Shift, nudge, delete or add controls. Positions and
 * sizes go to Controls.xml through SavetoXML, and on Apply the marked text boxes' and check boxes'
 * values are written to the registry. The handlers share form state: SelectedObj is the selection,
 * the cResize flags record which edge zone the pointer armed, cStartResize is set by a press on
 * the page and cleared on release, and ChangesMade carries a finished resize from panel1_MouseMove
 * to panel1_MouseUp. A resize runs as a hover that arms a zone and cursor, then a press on panel1,
 * then moves that change the bounds, then a release that redraws and reloads the property grid.
 * Multi-selection lives in each control's Tag, turned from "index" into "index;x,y" with a gray
 * back color, and panel1_Click undoes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;

namespace TweakerIDE
{
    public partial class Form1: Form
    {    
        /// <summary>
        /// Runs for pointer moves over the page itself, so e.X and e.Y are in panel1's client
        /// space, the same space as the child controls' Left and Top. The edge zones tested below
        /// lie 3 to 5 pixels outside the selected control, so the pointer is over the page, not the
        /// control, while it is in one.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            // The status text shows the raw panel coordinates on every move, before any early
            // return.
            tsbLoc.Text = e.X.ToString() + "," + e.Y.ToString();
            // In cross-line mode the guide lines follow the pointer, and nothing is armed or
            // resized. The C key in AllControls_KeyDown toggles this mode.
            if (CrossLine == true)
            {
                ClearCrossLines();
                posx = e.X;
                posy = e.Y;
                
                DrawLinesBox();
                return;
            }
            
            // While a Ctrl or Shift multi-selection is active, no edge is armed and no resize
            // runs.
            if (MultiSelectForDrag == true)
            {
                return;
            }

            // A TextBox gets only left and right zones, so only its width and left position change
            // here.
            if (SelectedObj is TextBox)
            {                
                // cStartResize is set by panel1_MouseDown and cleared on release, so this block
                // runs only while the button is held after a press on the page.
                if(cStartResize == true)
                {                                        
                    // The cResize flags stay set from earlier hovers until panel1_MouseUp, so the
                    // panel cursor is tested as well. The right edge is kept 3 pixels left of the
                    // pointer, matching the zone offset: with Left 100 and the pointer at 250 the
                    // width becomes 147 and the right edge sits at 247.
                    if (cResizeR == true && panel1.Cursor == Cursors.SizeWE)
                    {
                        ((Control)SelectedObj).Width = e.X - ((Control)SelectedObj).Left - 3;
                    }

                    else
                    {                        
                        // The left edge goes to the pointer while the width grows by the distance
                        // moved, which keeps the right edge fixed. Left 100, Width 80 and the
                        // pointer at 90 give Left 90 and Width 90, with the right edge still at
                        // 180.
                        if (cResizeL == true && panel1.Cursor == Cursors.SizeWE)
                        {                        
                            ((Control)SelectedObj).SetBounds(e.X, ((Control)SelectedObj).Top, ((Control)SelectedObj).Width + (((Control)SelectedObj).Left - e.X), ((Control)SelectedObj).Height);
                        }

                    }

                    // Guide lines are cleared during a resize unless AllClear is already set.
                    if(AllClear == false )
                    {
                        ClearCrossLines();
                    }

                    // ChangesMade tells panel1_MouseUp to redraw the handle, reload the grid and
                    // enable saving.
                    ChangesMade = true;

                    // Returning here keeps the zone tests below from changing the cursor in the
                    // middle of a drag.
                    return;

                }


                // Right zone: 3 to 5 pixels past the right edge, along the full height. A control
                // at Left 100 with Width 80 is armed by x from 183 to 185.
                if(e.X >= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 3
                    & e.X <= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 5
                    & e.Y <= ((Control)SelectedObj).Top + ((Control)SelectedObj).Height
                    & e.Y >= ((Control)SelectedObj).Top)
                {
                    // With the page selected (blmainForm), the zone still ends the handler but
                    // arms nothing.
                    if(blmainForm == false)
                    {
                        panel1.Cursor = Cursors.SizeWE;
                        cResizeR = true;
                    }
                    return;
                }
                else
                {
                    // Left zone: 3 to 5 pixels before the left edge, with 3 pixels trimmed from
                    // its top and bottom ends.
                    if (e.X <= ((Control)SelectedObj).Left - 3
                        & e.X >= ((Control)SelectedObj).Left - 5
                        & e.Y <= ((Control)SelectedObj).Top + ((Control)SelectedObj).Height - 3
                        & e.Y >= ((Control)SelectedObj).Top + 3  )
                             {
                                 if (blmainForm == false)
                                 {
                                     panel1.Cursor = Cursors.SizeWE;
                                     cResizeL = true;
                                 }
                                 return;
                             }
                    // Away from every zone, the page shows the default cursor and the control
                    // shows the move cursor.
                    panel1.Cursor = Cursors.Default;
                    ((Control)SelectedObj).Cursor = Cursors.SizeAll;

                }

                
            }

            // Buttons and picture boxes get four edges and the bottom-right corner. Other types,
            // such as CheckBox and Label, get no zones here.
            if (SelectedObj is Button | SelectedObj is PictureBox)
            {

                // Same drag rule as for text boxes. The else chain tests right, bottom, corner,
                // left and top in that order, and only the first matching flag and cursor pair is
                // applied.
                if (cStartResize == true)
                {
                    if (cResizeR == true && panel1.Cursor == Cursors.SizeWE)
                    {
                        
                        ((Control)SelectedObj).Width = e.X - ((Control)SelectedObj).Left - 3;
                        
                        
                    } 
                    else
                    {
                        // Bottom edge: the height follows the pointer less 3 pixels and the top
                        // stays put. Top 50 and the pointer at 120 give Height 67.
                        if (cResizeB == true && panel1.Cursor == Cursors.SizeNS)
                        {
                            
                            ((Control)SelectedObj).Height = e.Y - ((Control)SelectedObj).Top - 3;
                        }
                        else
                        {
                            // A corner drag sets both sizes by the same rules as the right and
                            // bottom edges.
                            if (cResizeBR == true && panel1.Cursor == Cursors.SizeNWSE)
                            {
                                ((Control)SelectedObj).Height = e.Y - ((Control)SelectedObj).Top - 3;
                                ((Control)SelectedObj).Width = e.X - ((Control)SelectedObj).Left - 3;
                            }
                            else
                            {
                                // The left edge uses the same fixed-right-edge rule as for text
                                // boxes.
                                if (cResizeL == true && panel1.Cursor == Cursors.SizeWE)
                                {
                                    ((Control)SelectedObj).SetBounds(e.X, ((Control)SelectedObj).Top, ((Control)SelectedObj).Width + (((Control)SelectedObj).Left - e.X), ((Control)SelectedObj).Height);

                                }
                                else
                                {
                                    // The top edge mirrors the left-edge rule vertically: the top
                                    // moves to the pointer and the height grows by the same
                                    // amount, so the bottom stays where it was.
                                    if (cResizeT == true && panel1.Cursor == Cursors.SizeNS)
                                    {
                                        ((Control)SelectedObj).SetBounds(((Control)SelectedObj).Left, e.Y, ((Control)SelectedObj).Width, ((Control)SelectedObj).Height + (((Control)SelectedObj).Top - e.Y));
                                    }
                                }


                            }
                        }
                    }
                    // Cross lines and ChangesMade are handled as in the text box branch.
                    if(AllClear == false )
                    {
                        ClearCrossLines();
                    }

                    ChangesMade = true;

                    return;

                }


                // Corner zone: a 3-by-3 pixel square beyond the bottom-right corner. Left 100,
                // Width 80, Top 50 and Height 20 put it at x 183 to 185 and y 73 to 75.
                if (e.X >= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 3
                    & e.X <= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 5
                    & e.Y >= ((Control)SelectedObj).Top + ((Control)SelectedObj).Height + 3
                    & e.Y <= ((Control)SelectedObj).Top + ((Control)SelectedObj).Height + 5)
                {
                    if (blmainForm == false)
                    {
                        panel1.Cursor = Cursors.SizeNWSE;
                        cResizeBR = true;
                    }
                    return;
                }
                               
                // The right edge strip is trimmed 3 pixels at each end, so it stays clear of the
                // corner square.
                if (e.X >= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 3
                    & e.X <= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width + 5
                    & e.Y <= ((Control)SelectedObj).Top + ((Control)SelectedObj).Height -3
                    & e.Y >= ((Control)SelectedObj).Top +3)
                {
                    if(blmainForm == false)
                    {
                        panel1.Cursor = Cursors.SizeWE;
                        cResizeR = true;
                    }
                    return;
                }
                if (e.X <= ((Control)SelectedObj).Left - 3
                    & e.X >= ((Control)SelectedObj).Left - 5
                    & e.Y <= ((Control)SelectedObj).Top + ((Control)SelectedObj).Height - 3
                    & e.Y >= ((Control)SelectedObj).Top + 3)
                {
                    if (blmainForm == false)
                    {
                        panel1.Cursor = Cursors.SizeWE;
                        cResizeL = true;
                    }
                    return;
                }
                // Top strip: 3 to 5 pixels above the control, across its width less 3 pixels on
                // each side.
                if (e.X >= ((Control)SelectedObj).Left + 3
                    & e.X <= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width - 3
                    & e.Y <= ((Control)SelectedObj).Top - 3
                    & e.Y >= ((Control)SelectedObj).Top - 5 )
                {
                    if (blmainForm == false)
                    {
                        panel1.Cursor = Cursors.SizeNS;
                        cResizeT = true;
                    }
                    return;
                }
                // The bottom strip is the vertical mirror of the top one.
                if (e.X >= ((Control)SelectedObj).Left + 3
                    & e.X <= ((Control)SelectedObj).Left + ((Control)SelectedObj).Width - 3
                    & e.Y >= ((Control)SelectedObj).Height + ((Control)SelectedObj).Top + 3
                    & e.Y <= ((Control)SelectedObj).Height + ((Control)SelectedObj).Top + 5)
                {
                    if (blmainForm == false)
                    {
                        panel1.Cursor = Cursors.SizeNS;
                        cResizeB = true;
                    }
                    return;
                }
                              
                panel1.Cursor = Cursors.Default;
                ((Control)SelectedObj).Cursor = Cursors.SizeAll;

            }
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            // A press on the page, which is where an edge-zone press lands, starts the resize, and
            // the handle is erased before the bounds begin to change.
            cStartResize = true;
            RemoveRectHandle();
        }

        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            // Every direction flag is cleared here, which ends any armed zone as well as the drag.
            cResizeR = false;
            cResizeL = false;
            cResizeT = false;
            cResizeB = false;
            cResizeBR = false;
            cStartResize = false; 

            // Only a release that follows an actual resize redraws the handle at the new bounds,
            // reloads the property grid and enables the save button.
            if(ChangesMade == true)
            {
                DragStarted = false;
                panel1.Cursor = Cursors.Default;
                
                AddRectHandle(SelectedObj);
                panel1.Refresh();

                LoadSettingstoPropGrid();
                saveToolStripButton.Enabled = true;

                // Reset so that a later plain release on the page does not repeat this work.
                ChangesMade = false;
            }

            // The control shows the move cursor again and the page goes back to the default
            // cursor.
            if(SelectedObj != null)  ((Control)SelectedObj).Cursor = Cursors.SizeAll;
            panel1.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A press on a canvas control selects it and starts a drag from the press point. During a
        /// Ctrl or Shift multi-selection the selection stays, and AllControls_MouseUp adds or removes
        /// the pressed control instead.
        /// </summary>
        private void AllControls_MouseDown(object sender, MouseEventArgs e)
        {
            // Outside multi-select, the pressed control becomes the selection. The handle and the
            // property-changed flags are reset only when the selection really changes, so pressing
            // the selected control again keeps them.
            if (MultiSelectForDrag == false)
            {
                if (SelectedObj != sender)
                {
                    RemoveRectHandle();
                    PropChanged = false;
                    PropChanged2 = false;
                }
                SelectedObj = sender;
            }
            // With blmainForm cleared, a control rather than the page is being edited, which lets
            // the edge zones arm again.
            blmainForm = false;
            PropGridClick = false;
            ((Control)sender).Focus();
            // The press point, in the control's own coordinates, is kept as the drag origin.
            // DragStarted stays raised until a mouse-up handler clears it.
            PrevPointx = e.X;
            PrevPointy = e.Y;
            DragStarted = true;
        }

        /// <summary>
        /// A click on the empty page, or Escape, drops the selection and any multi-selection, and
        /// selects the page itself, whose settings go into the grid. The click that ends a resize
        /// on the selected control's handles keeps the selection.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            // The Click that follows the release of an edge-zone resize lands on the page. If that
            // point lies within the selection's bounds grown by 6 pixels, which covers the 3 to 5
            // pixel zones, the selection is kept. Bounds (100,50,80,20) keep x 94 to 185 and y 44
            // to 75. Click carries no point, so the cursor position is converted from screen to
            // panel coordinates. Escape passes the control as sender and skips this test.
            if (sender == panel1 && SelectedObj != null && Rectangle.Inflate(((Control)SelectedObj).Bounds, 6, 6).Contains(panel1.PointToClient(Cursor.Position))) return;
            RemoveRectHandle();
            // Every control marked for multi-selection gets its Tag cut back to the part before
            // the first ';' and its back color reset from the template control of its type.
            // Controls not of the four listed types take the page color.
            foreach (Control ctrl in panel1.Controls)
            {
                if (ctrl.Tag != null && ctrl.Tag.ToString().IndexOf(";") > -1)
                {
                    ctrl.Tag = ctrl.Tag.ToString().Substring(0, ctrl.Tag.ToString().IndexOf(";"));
                    if (ctrl is CheckBox) ctrl.BackColor = checkBox1.BackColor;
                    else if (ctrl is Button) ctrl.BackColor = button1.BackColor;
                    else if (ctrl is TextBox) ctrl.BackColor = textBox1.BackColor;
                    else if (ctrl is PictureBox) ctrl.BackColor = pictureBox1.BackColor;
                    else ctrl.BackColor = panel1.BackColor;
                }
            }
            // With the selection gone, the page itself is shown as selected, so the zones arm
            // nothing until a control is pressed again.
            MultiSelectForDrag = false;
            CtrlPress = false;
            SelectedObj = null;
            blmainForm = true;
            panel1.Refresh();
            LoadSettingstoPropGrid();
        }
        


        /// <summary>
        /// Erases the handle on a fresh drawing surface of panel1. The position erased comes from
        /// the PrevRectHandle fields, not from sender's bounds.
        /// </summary>
        private void RemoveRectHandle(object sender)
        {
             RemoveRectHandle(sender, panel1.CreateGraphics());
        }

        private void RemoveRectHandle()
        {
            RemoveRectHandle(SelectedObj, panel1.CreateGraphics());
        }

        private void RemoveRectHandle(object sender, Graphics g )
        {            
            // When blHideRectHandle is true nothing is shown, so the call only releases the
            // Graphics it was given. Otherwise the handle is painted over in the page color at the
            // last stored position and marked hidden, so a second call does not paint again.
            if (blHideRectHandle == false)
            {
                RectHandle(sender, panel1.BackColor, panel1.BackColor, panel1.BackColor, PrevRectHandleX, PrevRectHandleY, PrevRectHandleW, PrevRectHandleH, g);
                blHideRectHandle = true;
            }
            else g.Dispose();
        }

        
        private void AllControls_MouseUp(object sender, MouseEventArgs e)
        {
            // The release ends both a drag and any press-started resize, and the guide lines are
            // cleared.
            cStartResize = false;
            DragStarted = false;
            ClearCrossLines();

            // Single selection: the handle is shown at the new place unless cross-line mode is on.
            // Then the control's place and size are written to Controls.xml and the property grid
            // is reloaded.
            if (MultiSelectForDrag == false)
            {
                if(CrossLine == false)
                {
                    AddRectHandle(SelectedObj);
                    panel1.Refresh();    
                }
                RemoveRectHandle(tabControl1, panel3.CreateGraphics());
                panel3.Refresh();
                SaveCurrentProp();
                LoadSettingstoPropGrid();
            }
            else
            {
                if (MultiSelectForDrag == true)
                {
                                        // A ';' in the Tag marks a control already in the
                                        // multi-selection. Every canvas control needs a non-null
                                        // Tag here.
                                        if(((Control)sender).Tag.ToString().IndexOf(";") > -1)
                    {                        
                        // Ctrl or Shift on a marked control takes it out of the group. Its Tag
                        // goes back to the index before ';', parsed and stored as an int, and its
                        // back color comes from the template of its type.
                        if(CtrlPress == true)
                        {
                            ((Control)sender).Tag = int.Parse(((Control)sender).Tag.ToString().Substring(0, ((Control)sender).Tag.ToString().IndexOf(";")));
                            
                            if(sender is CheckBox)
                            {
                                ((Control)sender).BackColor = checkBox1.BackColor;
                            }
                            if(sender is Button)
                            {
                                ((Control)sender).BackColor = button1.BackColor;
                            }
                            if(sender is Label)
                            {
                                ((Control)sender).BackColor = panel1.BackColor;
                            }
                            if(sender is TextBox)
                            {
                                ((Control)sender).BackColor = textBox1.BackColor;
                            }
                            if(sender is PictureBox)
                            {
                               ((Control)sender).BackColor = pictureBox1.BackColor ;
                            }
                            
                            RemoveRectHandle(sender);
                            panel1.Refresh();
                            
                            // The selection then moves to the first other control still marked.
                            // The old selection is drawn with a gray handle, the new one gets a
                            // normal handle, and the handler returns before the cursor and
                            // UpdateCoor steps at its end.
                            foreach (Control ctrl in panel1.Controls)
                            {                                
                                if(ctrl.Tag != null)
                                {
                                    if(ctrl.Tag.ToString().IndexOf(";") > -1 && ctrl.Name != ((Control)sender).Name)
                                    {
                                        ctrl.Focus();  
                                        AddRectHandle(SelectedObj, Color.Gray);
                                        RemoveRectHandle(ctrl);                                        
                                        AddRectHandle(ctrl);
                                        SelectedObj = ctrl;
                                        return;
                                    }
                                }
                            }

                            panel1.Refresh();
                        }
                    }
                                            
                    else
                                            {
                     // Ctrl or Shift on an unmarked control adds it, grays it and appends ';x,y'
                     // with its current location. The current selection is marked the same way, so
                     // it joins the group.
                     if(CtrlPress == true)
                        {
                            ((Control)sender).BackColor = Color.Gray ;
                            ((Control)sender).Tag = ((Control)sender).Tag .ToString() + ";" + ((Control)sender).Location.X.ToString() + "," + ((Control)sender).Location.Y.ToString();
                            if(SelectedObj != null)
                            {
                                ((Control)SelectedObj).BackColor =  Color.Gray;
                                ((Control)SelectedObj).Tag = ((Control)SelectedObj).Tag.ToString() + ";" + ((Control)SelectedObj).Location.X.ToString() + "," + ((Control)SelectedObj).Location.Y.ToString();
                            }
                            panel1.Refresh();
                            
                            // Every other marked control has its Tag rebuilt from its index and
                            // its present location, which refreshes the stored points. This also
                            // cuts a selection tag that just gained a second ';x,y' back to one.
                            // For example, '3;40,25' for a control now at (60,25) becomes
                            // '3;60,25'.
                            foreach (Control ctrl in panel1.Controls)
                            {
                                if(ctrl.Tag != null)
                                {
                                    if(ctrl.Tag.ToString().IndexOf(";") > 0 && ctrl.Name != ((Control)sender).Name)
                                    {
                                        ctrl.Tag = int.Parse(ctrl.Tag.ToString().Substring(0, ctrl.Tag.ToString().IndexOf(";")));
                                        ctrl.Tag = ctrl.Tag.ToString() + ";" + ctrl.Location.X.ToString() + "," + ctrl.Location.Y.ToString();
                                        ctrl.BackColor = Color.Gray;
                                    }   
                                }
                            }
                        }
                    }
                }
            }
            ((Control)sender).Cursor = Cursors.SizeAll;
            // Runs after every release except the re-selection path above, which returns early.
            UpdateCoor();
        }
        

        private void textBox1_MouseMove(object sender, MouseEventArgs e)
        {
            
        }

        private void SaveMultiMoveSizeProp()
        {                       
            // One SavetoXML object is reused for every control, and Info loads the record with the
            // control's name into it before its fields are changed.
            SavetoXML ctl = new SavetoXML();
            foreach (Control ctrl in panel1.Controls)
            {
                ctl.Info("Controls.xml", ctrl.Name);
                // Each type writes only the fields its editor can change. Check boxes and labels
                // store location, text boxes store location and width, and buttons and picture
                // boxes store location and both sizes. The type tests are separate ifs, but no
                // control meets two, since CheckBox does not derive from Button.
                if(ctrl is CheckBox)
                {
                    // The strID comparison skips a control whose looked-up record does not carry
                    // its name.
                    if(ctl.strID == ctrl.Name)
                    {
                        ctl.LocationX = ctrl.Location.X;
                        ctl.LocationY = ctrl.Location.Y; 
                        
                        ctl.EditValue("Controls.xml", "CheckBox");
                    }
                }
                if(ctrl is Button)
                {
                    if(ctl.strID == ctrl.Name)
                    {
                        ctl.LocationX = ctrl.Location.X;
                        ctl.LocationY = ctrl.Location.Y;
                        ctl.Height = ctrl.Height;
                        ctl.Width = ctrl.Width;
                        
                        ctl.EditValue("Controls.xml", "Button");
                    }                    
                }
                if(ctrl is TextBox)
                {
                    if(ctl.strID == ctrl.Name)
                    {
                        ctl.LocationX = ctrl.Location.X;
                        ctl.LocationY = ctrl.Location.Y;                        
                        ctl.Width = ctrl.Width;                        
                        ctl.EditValue("Controls.xml", "TextBox");                        
                    }                    
                }
                if(ctrl is Label)
                {
                    if(ctl.strID == ctrl.Name)
                    {
                        ctl.LocationX = ctrl.Location.X;
                        ctl.LocationY = ctrl.Location.Y;
                        ctl.EditValue("Controls.xml", "Label");                        
                    }                    
                }
                if(ctrl is PictureBox)
                {
                    if(ctl.strID == ctrl.Name)
                    {
                        ctl.LocationX = ctrl.Location.X;
                        ctl.LocationY = ctrl.Location.Y;
                        ctl.Height = ctrl.Height;
                        ctl.Width = ctrl.Width;
                        ctl.EditValue("Controls.xml", "PictureBox");                        
                    }                    
                }
            }
        }
        private void SaveCurrentProp()
        {
            // With nothing selected there is nothing to store.
            if(SelectedObj == null) return;                        
            
            SavetoXML ctl = new SavetoXML();
            
            ctl.Info("Controls.xml", ((Control)SelectedObj).Name);
                // Uses the same per-type field choice as SaveMultiMoveSizeProp, applied to the
                // selection alone.
                if(SelectedObj is CheckBox)
                {
                    if(ctl.strID == ((Control)SelectedObj).Name)
                    {
                        ctl.LocationX = ((Control)SelectedObj).Location.X;
                        ctl.LocationY = ((Control)SelectedObj).Location.Y;                         
                        ctl.EditValue("Controls.xml", "CheckBox");
                    }
                }
                if(SelectedObj is Button)
                {
                    if(ctl.strID == ((Control)SelectedObj).Name)
                    {
                        ctl.LocationX = ((Control)SelectedObj).Location.X;
                        ctl.LocationY = ((Control)SelectedObj).Location.Y;
                        ctl.Height = ((Control)SelectedObj).Height;
                        ctl.Width = ((Control)SelectedObj).Width;
                        ctl.EditValue("Controls.xml", "Button");                        
                    }                   
                }
                if(SelectedObj is TextBox)
                {
                    if(ctl.strID == ((Control)SelectedObj).Name)
                    {
                        ctl.LocationX = ((Control)SelectedObj).Location.X;
                        ctl.LocationY = ((Control)SelectedObj).Location.Y;                        
                        ctl.Width = ((Control)SelectedObj).Width;                        
                        ctl.EditValue("Controls.xml", "TextBox");                        
                    }                   
                }
                if(SelectedObj is Label)
                {
                    if(ctl.strID == ((Control)SelectedObj).Name)
                    {
                        ctl.LocationX = ((Control)SelectedObj).Location.X;
                        ctl.LocationY = ((Control)SelectedObj).Location.Y;
                        ctl.EditValue("Controls.xml", "Label");                        
                    }                   
                }
                if(SelectedObj is PictureBox)
                {
                    if(ctl.strID == ((Control)SelectedObj).Name)
                    {
                        ctl.LocationX = ((Control)SelectedObj).Location.X;
                        ctl.LocationY = ((Control)SelectedObj).Location.Y;
                        ctl.Height = ((Control)SelectedObj).Height;
                        ctl.Width = ((Control)SelectedObj).Width;                        
                        ctl.EditValue("Controls.xml", "PictureBox");                        
                    }                   
                }                            
        }
        private void UpdateCoor()
        {            
            SavetoXML ctl = new SavetoXML();
            StrCoor = "";
            foreach (Control ctrl in panel1.Controls)
            {
                ctl.Info("Controls.xml", ctrl.Name);
                // Each control adds 'x,y;right,top;' to the front, so the last control in
                // panel1.Controls comes first. Control A at (10,20) with width 30, then B at
                // (50,60) with width 40, give '50,60;90,60;10,20;40,20;'.
                StrCoor =  ctrl.Location.X + "," + ctrl.Location.Y + ";" + (ctrl.Left + ctrl.Width).ToString() + "," + ctrl.Top.ToString() + ";" +StrCoor;
            }
            label1.Text = StrCoor;
        }

        /// <summary>
        /// Puts a new control of the given type on the page at x,y, named after its type and the
        /// first number that no record has yet. It gets the design-mode set-up that LoadControls
        /// gives a loaded one, its record is added to Controls.xml, and it becomes the selection.
        /// </summary>
        private void CreateSControl(int x, int y, string type)
        {
            SavetoXML ctl = new SavetoXML();
            int number = 1;
            // Numbers are tried from 1 up, so a freed number is reused: with Label2 in the file
            // but no Label1, the new control is Label1.
            while (ctl.Exists("Controls.xml", type + number.ToString()))
            {
                number++;
            }
            Control ctrl;
            // Any type string other than the four named ones gives a PictureBox, while the record
            // keeps the given type.
            if (type == "CheckBox")
            {
                // With AutoCheck off, a click in the designer leaves Checked as it is.
                ctrl = new CheckBox();
                ((CheckBox)ctrl).AutoCheck = false;
                ctrl.AutoSize = true;
            }
            else if (type == "Button")
            {
                ctrl = new Button();
                ctrl.BackColor = button1.BackColor;
            }
            else if (type == "TextBox")
            {
                ctrl = new TextBox();
            }
            else if (type == "Label")
            {
                ctrl = new Label();
                ctrl.AutoSize = true;
            }
            else
            {
                ctrl = new PictureBox();
                ctrl.BackColor = Color.White;
                ((PictureBox)ctrl).BorderStyle = BorderStyle.FixedSingle;
            }
            ctrl.Name = type + number.ToString();
            // Only check boxes, buttons and labels show their name as text. Text boxes and picture
            // boxes keep empty text, which is what strName receives below.
            if (type == "CheckBox" | type == "Button" | type == "Label") ctrl.Text = ctrl.Name;
            ctrl.Location = new Point(x, y);
            // Its index among its type, as LoadControls numbers the loaded ones.
            ctrl.Tag = ctl.ControlsCount("Controls.xml", type).ToString();
            // The control is not a tab stop and gets the same handlers as a loaded control, so the
            // handlers in this file treat it like one.
            ctrl.TabStop = false;
            ctrl.Cursor = Cursors.SizeAll;
            ctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseDown);
            ctrl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseMove);
            ctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AllControls_MouseUp);
            ctrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyDown);
            ctrl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AllControls_KeyUp);
            ctrl.Click += new System.EventHandler(this.AllControls_Click);
            panel1.Controls.Add(ctrl);
            // Brought to the front so it is not hidden behind controls already at that spot.
            ctrl.BringToFront();
            if (ctrl is TextBox) HideCaret(ctrl.Handle);

            // The record is filled after the control is set up and added, so the stored height and
            // width are those the control has at that point.
            ctl.strID = ctrl.Name;
            ctl.strName = ctrl.Text;
            ctl.LocationX = x;
            ctl.LocationY = y;
            ctl.Height = ctrl.Height;
            ctl.Width = ctrl.Width;
            // Value types start as String, as in ChkControlProperties.
            if (type == "CheckBox" | type == "TextBox" | type == "PictureBox") ctl.cbType1 = "String";
            // With deleteUncheckedValue set to 'False', BtnApply writes the second value for an
            // unchecked box instead of deleting anything.
            ctl.deleteUncheckedValue = "False";
            ctl.FilePath = "";
            ctl.WindowStyle = "Normal";
            ctl.AddNewItem("Controls.xml", type);

            // The new control becomes the selection with the same flag resets that
            // AllControls_MouseDown makes on a change of selection.
            SelectedObj = ctrl;
            blmainForm = false;
            PropChanged = false;
            PropChanged2 = false;
            PropGridClick = false;
            ctrl.Focus();
            AddRectHandle(ctrl);
            LoadSettingstoPropGrid();
        }

        private void tsbAddLabel_Click(object sender, EventArgs e)
        {
            // The old handle is erased before the new control takes the selection. Every new label
            // starts at 35,25, and the coordinate list is rebuilt afterwards.
            RemoveRectHandle();
            CreateSControl(35, 25, "Label");
            UpdateCoor();
        }
        
        private void CreateLabel()
        {
            

        }

        private void tsbAddPictureBox_Click(object sender, EventArgs e)
        {

            // Same steps as for a label.
            RemoveRectHandle();
            CreateSControl(35, 25, "PictureBox"); 
            UpdateCoor();
        }
        
        private void CreatePictureBox()
        {
            

        }

        private void AllControls_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys do nothing without a selection.
            if(SelectedObj == null) return;
            
            // Ctrl, or any key with Shift held, switches on multi-select. Both set CtrlPress,
            // which AllControls_MouseUp reads.
            if(e.KeyCode == Keys.ControlKey)
            {
                MultiSelectForDrag = true;                
                CtrlPress = true;
                
            }
            else
            {
                if ((e.Modifiers & Keys.Shift) == Keys.Shift)
                {                    
                    MultiSelectForDrag = true;                                       
                    CtrlPress = true;
                }
                else
                {

                    // Arrow keys move a TextBox selection by one pixel and hide its caret. Other
                    // types are only focused and the page repainted. Up and Down compare KeyCode
                    // while Left and Right compare KeyData, so Left and Right match only with no
                    // modifier held.
                    if (e.KeyCode == Keys.Up)
                    {
                        ((Control)SelectedObj).Focus();
                        
                        if (sender is TextBox)
                        {
                            HideCaret(((Control)sender).Handle);
                            ((Control)SelectedObj).Top = ((Control)SelectedObj).Top - 1;
                        }
                        panel1.Refresh();

                    }
                    else
                    {
                        if (e.KeyCode == Keys.Down)
                        {
                            ((Control)SelectedObj).Focus();

                            if (SelectedObj is TextBox)
                            {
                                HideCaret(((Control)sender).Handle);
                                ((Control)SelectedObj).Top = ((Control)SelectedObj).Top + 1;
                            }
                            panel1.Refresh();

                        }
                        else
                        {
                            if (e.KeyData == Keys.Right)
                            {
                                ((Control)SelectedObj).Focus();

                                if (SelectedObj is TextBox)
                                {
                                    HideCaret(((Control)sender).Handle);
                                    ((Control)SelectedObj).Left = ((Control)SelectedObj).Left + 1;
                                }
                                panel1.Refresh();

                            }
                            else
                            {
                                if (e.KeyData == Keys.Left)
                                {
                                    ((Control)SelectedObj).Focus();

                                    if (SelectedObj is TextBox)
                                    {
                                        HideCaret(((Control)sender).Handle);
                                        ((Control)SelectedObj).Left = ((Control)SelectedObj).Left - 1;
                                    }
                                    panel1.Refresh();

                                }
                                else
                                {
                                    // Escape clears the selection through panel1_Click. Passing
                                    // the control as sender skips that handler's keep-selection
                                    // test.
                                    if (e.KeyCode == Keys.Escape)
                                    {                                        
                                        panel1_Click(sender, EventArgs.Empty);
                                    }
                                    else
                                    {
                                        if(e.KeyCode == Keys.Delete)
                                        {                                            
                                            // Delete goes through the toolbar handler, which asks
                                            // before deleting.
                                            tsbDelete_Click(SelectedObj,EventArgs.Empty);
                                        }
                                        else
                                        {
                                            // C toggles cross-line mode, and the toolbar button
                                            // shows red while it is on.
                                            if(e.KeyCode == Keys.C)
                                            {
                                                if(CrossLine == false)
                                                {
                                                    CrossLine = true;
                                                    tsbCrossLine.BackColor = Color.Red;
                                                }
                                                else
                                                {
                                                    CrossLine = false;
                                                    tsbCrossLine.BackColor = tsbBuild.BackColor;
                                                }
                                            }
                                        }                                     
                                    
                                    }
                                }

                            }
                        }
                    }
                }
            }

        }
                
        private void tsbDelete_Click(object sender, EventArgs e)
        {            
            SavetoXML ctl = new SavetoXML();
            // Deletion works on a single selection only. In multi-select the selection is just
            // dropped.
            if(MultiSelectForDrag == false)
            {
                try
                {            
                    if (MessageBox.Show("The control will be deleted permanently. Are you sure?", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The record is removed from Controls.xml before the control leaves the
                        // page. The handle is erased afterwards at its stored position.
                        ctl.Delete("Controls.xml",((Control)SelectedObj).Name);
                        panel1.Controls.Remove((Control)SelectedObj);
                        RemoveRectHandle();
                    }
                }
                catch
                {
                    // Any exception, including a cast of a null selection, shows this message and
                    // returns with the selection left as it was.
                    MessageBox.Show("Error occured. Please close and open again the application. Thank you.", "RegDevelop", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                    return;
                }
            }

            // Reached after Yes or No alike, so the selection is cleared either way.
            SelectedObj = null;
            panel1.Refresh();
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
              
            foreach (Control ctrl in Controls)
            {
            }                        
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            SavetoXML ctl = new SavetoXML();

            // Only controls whose Tag is 'click' are applied. The loop bounds are the record
            // counts per type in Controls.xml, read again on each pass, and the arrays are indexed
            // by that position.
            int i = 0;
            for (; i < ctl.ControlsCount("Controls.xml", "TextBox");i++ )
            {
                if (TextBoxArray[i].Tag.ToString() == "click")
                {
                    ctl.Info("Controls.xml", TextBoxArray[i].Name);                    
                    try
                    {
                        // "(default)" in any letter case means the key's unnamed default value,
                        // which is written by passing an empty name, as Form1_Load does (Mono's
                        // Registry.SetValue throws on a null name).
                        if(ctl.valuename1.ToLower() == "(default)")
                        {
                            Microsoft.Win32.Registry.SetValue(ctl.regKeyPath1, "", TextBoxArray[i].Text, RegistryValueKind.String);
                        }
                        else
                        {  
                            // The text is written as a DWORD or a string as the record's cbType1
                            // says, and any other type writes nothing. For DWORD the registry API
                            // converts the text to a number, so text that is not a number ends in
                            // the catch.
                            if (ctl.cbType1 == "DWORD")  Microsoft.Win32.Registry.SetValue(ctl.regKeyPath1, ctl.valuename1,TextBoxArray[i].Text, RegistryValueKind.DWord);
                            else if (ctl.cbType1 == "String") Microsoft.Win32.Registry.SetValue(ctl.regKeyPath1, ctl.valuename1, TextBoxArray[i].Text, RegistryValueKind.String);
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // Errors are reported per box and the loop goes on. Text boxes keep their
                        // 'click' Tag.
                        MessageBox.Show(ex.ToString());
                    }
                    
                    
                }
            }
            i = 0;
            for (; i < ctl.ControlsCount("Controls.xml", "CheckBox");i++ )
            {
                
                if(CheckBoxArray[i].Tag.ToString() == "click")
                {
                    
                    ctl.Info("Controls.xml", CheckBoxArray[i].Name);
                    
                    // A check box with a blank first key path is skipped, though its mark is still
                    // cleared below.
                    if(ctl.regKeyPath1.Trim() != "" && ctl.regKeyPath1 != null)
                    {
                        // Checked writes the first key, name and data. Unchecked either writes the
                        // second set or deletes, as deleteUncheckedValue says.
                        if(CheckBoxArray[i].Checked)
                        {
                            try
                            {
                                // {app.path}\ is replaced with the program folder wherever it
                                // appears, the very start included.
                                if (ctl.datavalue1.ToLower().IndexOf("{app.path}\\") > -1)
                                {
                                    ctl.datavalue1 =  
                                        ctl.datavalue1.Replace("{app.path}\\", AppDomain.CurrentDomain.BaseDirectory);
                                }
                                if(ctl.valuename1.ToLower() == "(default)")
                                {
                                    Microsoft.Win32.Registry.SetValue(ctl.regKeyPath1, "", ctl.datavalue1, RegistryValueKind.String);
                                }
                                else
                                {   
                                    if (ctl.cbType1 == "DWORD")  Microsoft.Win32.Registry.SetValue(ctl.regKeyPath1, ctl.valuename1, ctl.datavalue1, RegistryValueKind.DWord);
                                    else if (ctl.cbType1 == "String") Microsoft.Win32.Registry.SetValue(ctl.regKeyPath1, ctl.valuename1, ctl.datavalue1, RegistryValueKind.String);
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                
                            }
                        }
                        else
                        {
                            if(CheckBoxArray[i].Checked == false)
                            {
                                // 'False' means the unchecked state is the second key, name and
                                // data. The value kind still follows cbType1, and the
                                // default-value test reads the first name.
                                if(ctl.deleteUncheckedValue == "False")
                                {
                                    try
                                    {
                                        if (ctl.valuename1.ToLower() == "(default)")
                                        {
                                            Microsoft.Win32.Registry.SetValue(ctl.regKeyPath2, "", ctl.datavalue2, RegistryValueKind.String);
                                        }
                                        else
                                        {   
                                            if(ctl.cbType1 == "DWORD")
                                            {
                                                Microsoft.Win32.Registry.SetValue(ctl.regKeyPath2, ctl.valuename2, ctl.datavalue2, RegistryValueKind.DWord);
                                            }
                                            else if (ctl.cbType1 == "String")
                                            {
                                                Microsoft.Win32.Registry.SetValue(ctl.regKeyPath2, ctl.valuename2, ctl.datavalue2, RegistryValueKind.String);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A return here ends the whole apply: later check boxes,
                                        // ReadRegState and the closing message are skipped, and
                                        // this box keeps its mark. The one message text named here
                                        // ends it without a dialog.
                                        if(ex.Message == "No value exists with that name.")
                                        {
                                            return;
                                        }
                                        MessageBox.Show(ex.Message);
                                        return;
                                    }
                                }
                                        
                                else
                                {
                                    // Deleting under these root keys is refused. The SYSTEM and
                                    // HARDWARE branches are matched as prefixes, the rest only as
                                    // exact paths, in any letter case.
                                    if(ctl.regKeyPath1.ToUpper().IndexOf("HKEY_LOCAL_MACHINE\\SYSTEM") == 0 |
                                        ctl.regKeyPath1.ToUpper().IndexOf("HKEY_LOCAL_MACHINE\\HARDWARE") == 0 |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_LOCAL_MACHINE\\SOFTWARE" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_LOCAL_MACHINE\\SOFTWARE\\" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_LOCAL_MACHINE\\SOFTWARE\\MICROSOFT" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_LOCAL_MACHINE\\SOFTWARE\\MICROSOFT\\" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_LOCAL_MACHINE\\SOFTWARE\\MICROSOFT\\WINDOWS" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_LOCAL_MACHINE\\SOFTWARE\\MICROSOFT\\WINDOWS\\" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_CLASSES_ROOT\\CLSID" |
                        				ctl.regKeyPath1.ToUpper() == "HKEY_CLASSES_ROOT\\CLSID\\")  
                                        {
                                            // Only a deleting box stops on a protected path, and
                                            // the stop ends the whole apply. For example,
                                            // 'hkey_local_machine\system\x' is refused while
                                            // 'HKEY_LOCAL_MACHINE\SOFTWARE\x' is not.
                                            if(ctl.deleteUncheckedValue == "True")
                                            {
                                                MessageBox.Show("THIS FUNCTION IS PROHIBITED", "RegDevelop", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                return;
                                            }
                                        }
                                        
                                        //CarryOut RegDelete
                                        if(ctl.regKeyPath1 == "") return;
                                        if(ctl.deleteUncheckedValue == "True")
                                        {
                                            // Here '(default)' deletes the whole key, and only
                                            // when SubKeyExist finds it.
                                            if(ctl.valuename1.ToLower() == "(default)")
                                            {
                                                if (SubKeyExist(ctl.regKeyPath1, false ))
                                                {
                                                    DeleteSubKey(ctl.regKeyPath1);
                                                }        
                                                        
                                            }
                                            else
                                            {
                                                // A named value is deleted only when reading it
                                                // gives a non-null result. Registry.GetValue returns
                                                // the given null both for a missing value and for a
                                                // missing key. The path is split at its first
                                                // backslash into root and subkey, so
                                                // 'HKEY_CURRENT_USER\Software\Foo' gives
                                                // 'HKEY_CURRENT_USER' and 'Software\Foo'.
                                                if (Microsoft.Win32.Registry.GetValue(ctl.regKeyPath1, ctl.valuename1, null) != null)
                                                {
                                                    DeleteValueName(ctl.regKeyPath1.Trim().Substring(0, ctl.regKeyPath1.IndexOf("\\")), ctl.regKeyPath1.Trim().Substring(ctl.regKeyPath1.IndexOf("\\") + 1), ctl.valuename1);                       
                                                }   
                                            }
                                        }
                                    }
                            }
                        }                        
                    }
                    
                    // An applied box loses its mark: the Tag is emptied and the back color made
                    // transparent.
                    CheckBoxArray[i].Tag = "";
                    CheckBoxArray[i].BackColor = Color.Transparent;
                    
                }
            }
            // After all boxes, the registry state is read back, the Apply button's color is reset
            // and its Tag is set to 'Used'.
            ReadRegState();
            
            BtnApply.ForeColor = Color.Black;
            MessageBox.Show("Settings has been saved");
            BtnApply.Tag = "Used";

        }
        private void ExportRegistry(string RegHive, string SaveTo)
        {
            // regedit /e writes the key given as RegHive, with its subkeys, to the file SaveTo.
            // Both are quoted so paths with spaces stay one argument, and WaitForExit blocks the
            // calling thread until regedit ends.
            Process export = Process.Start("regedit.exe", "/e " + '"' + SaveTo + '"' + " " + '"'+ RegHive + '"' );
            export.WaitForExit();
            
        }

        private void ImportRegistry(string sFileName)
        {
            // regedit /s imports the file without asking, and the call blocks until regedit ends.
            Process importReg = Process.Start("regedit.exe", "/s " + '"'+sFileName + '"' );
            importReg.WaitForExit();
        }

        
        
    }
    

}
