namespace ZenriVel.CommonControls
{
    partial class FormDemoMode
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <remarks></remarks>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonOK;
        private GroupBoxWithBorderColor groupBoxWithBorderColor1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private WhereToPurchase whereToPurchase1;
        private System.Windows.Forms.Label label5;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FormDemoMode));
            tableLayoutPanel1 = new TableLayoutPanel();
            pictureBox1 = new PictureBox();
            buttonOK = new Button();
            groupBoxWithBorderColor1 = new GroupBoxWithBorderColor();
            tableLayoutPanel3 = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            whereToPurchase1 = new WhereToPurchase();
            label5 = new Label();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            groupBoxWithBorderColor1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(buttonOK, 0, 5);
            tableLayoutPanel1.Controls.Add(pictureBox1, 0, 0);
            tableLayoutPanel1.Controls.Add(groupBoxWithBorderColor1, 0, 1);
            tableLayoutPanel1.Controls.Add(whereToPurchase1, 0, 2);
            tableLayoutPanel1.Controls.Add(label5, 0, 4);
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(572, 569);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pictureBox1.BackColor = Color.White;
            pictureBox1.BackgroundImage = Properties.Resources.EvviTix5plus;
            pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox1.Location = new Point(12, 12);
            pictureBox1.Margin = new Padding(12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(548, 133);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = AnchorStyles.None;
            buttonOK.AutoSize = true;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(225, 532);
            buttonOK.Margin = new Padding(12);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(122, 25);
            buttonOK.TabIndex = 1;
            buttonOK.Text = "Start Demo Edition";
            buttonOK.UseVisualStyleBackColor = true;
            // 
            // groupBoxWithBorderColor1
            // 
            groupBoxWithBorderColor1.AutoSize = true;
            groupBoxWithBorderColor1.BorderColor = Color.Black;
            groupBoxWithBorderColor1.Controls.Add(tableLayoutPanel3);
            groupBoxWithBorderColor1.Dock = DockStyle.Top;
            groupBoxWithBorderColor1.Location = new Point(12, 169);
            groupBoxWithBorderColor1.Margin = new Padding(12);
            groupBoxWithBorderColor1.Name = "groupBoxWithBorderColor1";
            groupBoxWithBorderColor1.Padding = new Padding(3, 0, 3, 3);
            groupBoxWithBorderColor1.Size = new Size(548, 170);
            groupBoxWithBorderColor1.TabIndex = 0;
            groupBoxWithBorderColor1.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Controls.Add(label1, 0, 0);
            tableLayoutPanel3.Controls.Add(label2, 0, 1);
            tableLayoutPanel3.Controls.Add(label3, 0, 2);
            tableLayoutPanel3.Controls.Add(label4, 0, 3);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(3, 16);
            tableLayoutPanel3.Margin = new Padding(3, 0, 3, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 4;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.Size = new Size(542, 151);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            label1.Location = new Point(3, 0);
            label1.Margin = new Padding(3, 0, 3, 3);
            label1.Name = "label1";
            label1.Size = new Size(411, 21);
            label1.TabIndex = 0;
            label1.Text = "This is the unlicensed Demo Edition of ZenriVel";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 27);
            label2.Margin = new Padding(3);
            label2.Name = "label2";
            label2.Size = new Size(463, 45);
            label2.TabIndex = 1;
            label2.Text = resourceManager.GetString("label2.Text");
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 78);
            label3.Margin = new Padding(12, 3, 3, 3);
            label3.Name = "label3";
            label3.Size = new Size(260, 45);
            label3.TabIndex = 2;
            label3.Text = "* Saved files will be encrypted\r\n* Only two grid views can be used in a sequence\r\n* Videos will not be displayed during playback";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(3, 129);
            label4.Margin = new Padding(3, 3, 3, 7);
            label4.Name = "label4";
            label4.Size = new Size(357, 15);
            label4.TabIndex = 3;
            label4.Text = "For details, please see the feature comparison chart in the help file.";
            // 
            // whereToPurchase1
            // 
            whereToPurchase1.Dock = DockStyle.Fill;
            whereToPurchase1.Font = new Font("Segoe UI", 9F);
            whereToPurchase1.Location = new Point(12, 363);
            whereToPurchase1.Margin = new Padding(12);
            whereToPurchase1.Name = "whereToPurchase1";
            whereToPurchase1.Size = new Size(548, 110);
            whereToPurchase1.TabIndex = 1;
            whereToPurchase1.Text = "To purchase a license, please visit ZenriVel on the web:";
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.None;
            label5.AutoSize = true;
            label5.Location = new Point(17, 495);
            label5.Margin = new Padding(10);
            label5.Name = "label5";
            label5.Size = new Size(537, 15);
            label5.TabIndex = 2;
            label5.Text = "If you've purchased a license, enter your registration information in the ZenriVel Control Panel.";
            // 
            // FormDemoMode
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(588, 598);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "FormDemoMode";
            Text = "ZenriVel Demo Edition";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            groupBoxWithBorderColor1.ResumeLayout(false);
            groupBoxWithBorderColor1.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
