namespace TweakerIDE
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddButton = new System.Windows.Forms.ToolStripButton();
            this.tsbAddCheckBox = new System.Windows.Forms.ToolStripButton();
            this.tsbAddTextBox = new System.Windows.Forms.ToolStripButton();
            this.tsbAddPictureBox = new System.Windows.Forms.ToolStripButton();
            this.tsbAddLabel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbView = new System.Windows.Forms.ToolStripButton();
            this.tsbBuild = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbMode = new System.Windows.Forms.ToolStripButton();
            this.tsbCrossLine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbExamples = new System.Windows.Forms.ToolStripButton();
            this.tsbSample = new System.Windows.Forms.ToolStripButton();
            this.tsbLoc = new System.Windows.Forms.ToolStripLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslblControlInformation = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.PropGrid = new System.Windows.Forms.PropertyGrid();
            this.lblNotice = new System.Windows.Forms.Label();
            this.lnkDraraRen = new System.Windows.Forms.LinkLabel();
            this.lnkWinBubble = new System.Windows.Forms.LinkLabel();
            this.lnkAuthorSite = new System.Windows.Forms.LinkLabel();
            this.lblUrl = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BtnApply = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.ObjShow = new System.Diagnostics.Process();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.helpToolStripButton1,
            this.toolStripSeparator1,
            this.tsbAddButton,
            this.tsbAddCheckBox,
            this.tsbAddTextBox,
            this.tsbAddPictureBox,
            this.tsbAddLabel,
            this.toolStripSeparator2,
            this.tsbView,
            this.tsbBuild,
            this.tsbDelete,
            this.tsbCrossLine,
            this.toolStripSeparator3,
            this.tsbExamples,
            this.tsbSample,
            this.tsbLoc});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(800, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Text = "New";
            this.newToolStripButton.ToolTipText = "Create a new tool";
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.Enabled = false;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Text = "Open";
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Enabled = false;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.ToolTipText = "Save the places and sizes of the controls";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click_1);
            // 
            // helpToolStripButton1
            // 
            this.helpToolStripButton1.Name = "helpToolStripButton1";
            this.helpToolStripButton1.Text = "Help";
            this.helpToolStripButton1.Click += new System.EventHandler(this.helpToolStripButton1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsbAddButton
            // 
            this.tsbAddButton.Name = "tsbAddButton";
            this.tsbAddButton.Tag = "Button";
            this.tsbAddButton.Text = "Button";
            this.tsbAddButton.ToolTipText = "Click or drag onto the page to add a Button";
            this.tsbAddButton.DoubleClick += new System.EventHandler(this.tsbAddButton_DoubleClick);
            this.tsbAddButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsbAddButton_MouseDown);
            // 
            // tsbAddCheckBox
            // 
            this.tsbAddCheckBox.Name = "tsbAddCheckBox";
            this.tsbAddCheckBox.Tag = "CheckBox";
            this.tsbAddCheckBox.Text = "CheckBox";
            this.tsbAddCheckBox.ToolTipText = "Click or drag onto the page to add a CheckBox";
            this.tsbAddCheckBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tsbAddButton_MouseDown);
            // 
            // tsbAddTextBox
            // 
            this.tsbAddTextBox.Name = "tsbAddTextBox";
            this.tsbAddTextBox.Text = "TextBox";
            this.tsbAddTextBox.ToolTipText = "Add a TextBox";
            this.tsbAddTextBox.Click += new System.EventHandler(this.tsbAddTextBox_Click);
            // 
            // tsbAddPictureBox
            // 
            this.tsbAddPictureBox.Name = "tsbAddPictureBox";
            this.tsbAddPictureBox.Text = "PictureBox";
            this.tsbAddPictureBox.ToolTipText = "Add a PictureBox";
            this.tsbAddPictureBox.Click += new System.EventHandler(this.tsbAddPictureBox_Click);
            // 
            // tsbAddLabel
            // 
            this.tsbAddLabel.Name = "tsbAddLabel";
            this.tsbAddLabel.Text = "Label";
            this.tsbAddLabel.ToolTipText = "Add a Label";
            this.tsbAddLabel.Click += new System.EventHandler(this.tsbAddLabel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tsbView
            // 
            this.tsbView.Name = "tsbView";
            this.tsbView.Text = "Start";
            this.tsbView.ToolTipText = "Preview the tool (F5)";
            this.tsbView.Click += new System.EventHandler(this.tsbView_Click);
            // 
            // tsbBuild
            // 
            this.tsbBuild.Name = "tsbBuild";
            this.tsbBuild.Text = "Build";
            this.tsbBuild.ToolTipText = "Build the finished tool";
            this.tsbBuild.Click += new System.EventHandler(this.tsbBuild_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Text = "Delete";
            this.tsbDelete.ToolTipText = "Delete the selected control";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsbMode
            // 
            this.tsbMode.Enabled = false;
            this.tsbMode.Name = "tsbMode";
            this.tsbMode.Text = "Preview";
            this.tsbMode.ToolTipText = "A preview is running";
            // 
            // tsbCrossLine
            // 
            this.tsbCrossLine.Name = "tsbCrossLine";
            this.tsbCrossLine.Text = "Cross Lines";
            this.tsbCrossLine.ToolTipText = "Show guide lines at the pointer (C)";
            this.tsbCrossLine.Click += new System.EventHandler(this.tsbCrossLine_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // tsbExamples
            // 
            this.tsbExamples.Name = "tsbExamples";
            this.tsbExamples.Text = "Examples";
            this.tsbExamples.Click += new System.EventHandler(this.tsbExamples_Click);
            // 
            // tsbSample
            // 
            this.tsbSample.Name = "tsbSample";
            this.tsbSample.Text = "Samples";
            this.tsbSample.Click += new System.EventHandler(this.tsbSample_Click);
            // 
            // tsbLoc
            // 
            this.tsbLoc.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbLoc.Name = "tsbLoc";
            this.tsbLoc.Text = "0,0";
            // 
            // statusStrip1
            // 
            // The preview mark stands outside toolStrip1, which a preview disables: an item of a
            // disabled strip reads as disabled, and Form1_FormClosed reads this one.
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslblControlInformation,
            this.tsbMode});
            this.statusStrip1.Location = new System.Drawing.Point(0, 528);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            this.statusStrip1.TabIndex = 1;
            // 
            // tsslblControlInformation
            // 
            this.tsslblControlInformation.Name = "tsslblControlInformation";
            this.tsslblControlInformation.Text = "Welcome to IDE for Geeks!";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.PropGrid);
            this.panel2.Controls.Add(this.lblNotice);
            this.panel2.Controls.Add(this.lnkDraraRen);
            this.panel2.Controls.Add(this.lnkWinBubble);
            this.panel2.Controls.Add(this.lnkAuthorSite);
            this.panel2.Controls.Add(this.lblUrl);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(520, 25);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(280, 503);
            this.panel2.TabIndex = 2;
            // 
            // PropGrid
            // 
            this.PropGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PropGrid.Name = "PropGrid";
            this.PropGrid.TabIndex = 0;
            this.PropGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropGrid_PropertyValueChanged);
            this.PropGrid.Enter += new System.EventHandler(this.PropGrid_Enter);
            // 
            // lblNotice
            // 
            this.lblNotice.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblNotice.ForeColor = System.Drawing.Color.Blue;
            this.lblNotice.Name = "lblNotice";
            this.lblNotice.Size = new System.Drawing.Size(280, 36);
            this.lblNotice.TabIndex = 1;
            // 
            // lnkDraraRen
            // 
            this.lnkDraraRen.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lnkDraraRen.Name = "lnkDraraRen";
            this.lnkDraraRen.Size = new System.Drawing.Size(280, 18);
            this.lnkDraraRen.TabIndex = 2;
            this.lnkDraraRen.TabStop = true;
            this.lnkDraraRen.Text = "Getting started";
            this.lnkDraraRen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDraraRen_LinkClicked);
            // 
            // lnkWinBubble
            // 
            this.lnkWinBubble.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lnkWinBubble.Name = "lnkWinBubble";
            this.lnkWinBubble.Size = new System.Drawing.Size(280, 18);
            this.lnkWinBubble.TabIndex = 3;
            this.lnkWinBubble.TabStop = true;
            this.lnkWinBubble.Text = "Features";
            this.lnkWinBubble.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWinBubble_LinkClicked);
            // 
            // lnkAuthorSite
            // 
            this.lnkAuthorSite.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lnkAuthorSite.Name = "lnkAuthorSite";
            this.lnkAuthorSite.Size = new System.Drawing.Size(280, 18);
            this.lnkAuthorSite.TabIndex = 4;
            this.lnkAuthorSite.TabStop = true;
            this.lnkAuthorSite.Text = "Author's site";
            this.lnkAuthorSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAuthorSite_LinkClicked);
            // 
            // lblUrl
            // 
            this.lblUrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(280, 18);
            this.lblUrl.TabIndex = 5;
            this.lblUrl.TabStop = true;
            this.lblUrl.Text = "Help";
            this.lblUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblUrl_LinkClicked);
            // 
            // panel3
            // 
            this.panel3.AutoScroll = true;
            this.panel3.Controls.Add(this.tabControl1);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.checkBox1);
            this.panel3.Controls.Add(this.button1);
            this.panel3.Controls.Add(this.textBox1);
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 25);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(520, 503);
            this.panel3.TabIndex = 3;
            this.panel3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseMove);
            this.panel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseDown);
            this.panel3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseUp);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(350, 260);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.BtnApply);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "Form Designer";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            this.panel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.panel1_DragDrop);
            this.panel1.DragEnter += new System.Windows.Forms.DragEventHandler(this.panel1_DragEnter);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            // 
            // BtnApply
            // 
            this.BtnApply.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BtnApply.Name = "BtnApply";
            this.BtnApply.Size = new System.Drawing.Size(342, 26);
            this.BtnApply.TabIndex = 1;
            this.BtnApply.Text = "Apply";
            this.BtnApply.Click += new System.EventHandler(this.BtnApply_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 280);
            this.label1.Name = "label1";
            this.label1.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(8, 300);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(8, 320);
            this.button1.Name = "button1";
            this.button1.Visible = false;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(8, 350);
            this.textBox1.Name = "textBox1";
            this.textBox1.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Location = new System.Drawing.Point(8, 380);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Visible = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 550);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Form1";
            this.Text = "Tweaker IDE";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton helpToolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbAddButton;
        private System.Windows.Forms.ToolStripButton tsbAddCheckBox;
        private System.Windows.Forms.ToolStripButton tsbAddTextBox;
        private System.Windows.Forms.ToolStripButton tsbAddPictureBox;
        private System.Windows.Forms.ToolStripButton tsbAddLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbView;
        private System.Windows.Forms.ToolStripButton tsbBuild;
        private System.Windows.Forms.ToolStripButton tsbDelete;
        private System.Windows.Forms.ToolStripButton tsbMode;
        private System.Windows.Forms.ToolStripButton tsbCrossLine;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbExamples;
        private System.Windows.Forms.ToolStripButton tsbSample;
        private System.Windows.Forms.ToolStripLabel tsbLoc;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslblControlInformation;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PropertyGrid PropGrid;
        private System.Windows.Forms.Label lblNotice;
        private System.Windows.Forms.LinkLabel lnkDraraRen;
        private System.Windows.Forms.LinkLabel lnkWinBubble;
        private System.Windows.Forms.LinkLabel lnkAuthorSite;
        private System.Windows.Forms.LinkLabel lblUrl;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button BtnApply;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Diagnostics.Process ObjShow;
    }
}
