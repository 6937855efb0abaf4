using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls;

partial class WhereToPurchase
{
    private IContainer components = null;

    private GroupBoxWithBorderColor groupBoxWithBorderColor2;
    private TableLayoutPanel tableLayoutPanel4;
    private Label labelTop;
    private LinkLabel linkLabel1;
    private Label label8;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.groupBoxWithBorderColor2 = new GroupBoxWithBorderColor();
        this.tableLayoutPanel4 = new TableLayoutPanel();
        this.labelTop = new Label();
        this.linkLabel1 = new LinkLabel();
        this.label8 = new Label();
        this.groupBoxWithBorderColor2.SuspendLayout();
        this.tableLayoutPanel4.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBoxWithBorderColor2
        // 
        this.groupBoxWithBorderColor2.BorderColor = Color.Black;
        this.groupBoxWithBorderColor2.Controls.Add(this.tableLayoutPanel4);
        this.groupBoxWithBorderColor2.Dock = DockStyle.Fill;
        this.groupBoxWithBorderColor2.Location = new Point(0, 0);
        this.groupBoxWithBorderColor2.Margin = new Padding(12, 12, 12, 12);
        this.groupBoxWithBorderColor2.Name = "groupBoxWithBorderColor2";
        this.groupBoxWithBorderColor2.Padding = new Padding(4, 3, 4, 3);
        this.groupBoxWithBorderColor2.Size = new Size(425, 173);
        this.groupBoxWithBorderColor2.TabIndex = 5;
        this.groupBoxWithBorderColor2.TabStop = false;
        // 
        // tableLayoutPanel4
        // 
        this.tableLayoutPanel4.ColumnCount = 1;
        this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        this.tableLayoutPanel4.Controls.Add(this.labelTop, 0, 0);
        this.tableLayoutPanel4.Controls.Add(this.linkLabel1, 0, 1);
        this.tableLayoutPanel4.Controls.Add(this.label8, 0, 2);
        this.tableLayoutPanel4.Dock = DockStyle.Fill;
        this.tableLayoutPanel4.Location = new Point(4, 19);
        this.tableLayoutPanel4.Margin = new Padding(4, 3, 4, 3);
        this.tableLayoutPanel4.Name = "tableLayoutPanel4";
        this.tableLayoutPanel4.RowCount = 3;
        this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
        this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
        this.tableLayoutPanel4.Size = new Size(417, 151);
        this.tableLayoutPanel4.TabIndex = 0;
        // 
        // labelTop
        // 
        this.labelTop.Anchor = AnchorStyles.None;
        this.labelTop.AutoSize = true;
        this.labelTop.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
        this.labelTop.Location = new Point(39, 0);
        this.labelTop.Margin = new Padding(9, 0, 9, 9);
        this.labelTop.Name = "labelTop";
        this.labelTop.Size = new Size(339, 15);
        this.labelTop.TabIndex = 0;
        this.labelTop.Text = "To purchase a license, please visit Fabrikam on the web:";
        // 
        // linkLabel1
        // 
        this.linkLabel1.Anchor = AnchorStyles.None;
        this.linkLabel1.AutoSize = true;
        this.linkLabel1.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point);
        this.linkLabel1.Location = new Point(102, 66);
        this.linkLabel1.Margin = new Padding(4, 0, 4, 0);
        this.linkLabel1.Name = "linkLabel1";
        this.linkLabel1.Size = new Size(213, 21);
        this.linkLabel1.TabIndex = 1;
        this.linkLabel1.TabStop = true;
        this.linkLabel1.Text = "https://store.fabrikam.example/";
        this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkLabel1_LinkClicked);
        // 
        // label8
        // 
        this.label8.Anchor = AnchorStyles.Bottom;
        this.label8.AutoSize = true;
        this.label8.Location = new Point(38, 133);
        this.label8.Margin = new Padding(4, 3, 4, 3);
        this.label8.Name = "label8";
        this.label8.Size = new Size(340, 15);
        this.label8.TabIndex = 2;
        this.label8.Text = "Go to the store, and then look for the link to Software Products.";
        // 
        // WhereToPurchase
        // 
        this.AutoScaleDimensions = new SizeF(7F, 15F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.groupBoxWithBorderColor2);
        this.Margin = new Padding(4, 3, 4, 3);
        this.Name = "WhereToPurchase";
        this.Size = new Size(425, 173);
        this.groupBoxWithBorderColor2.ResumeLayout(false);
        this.tableLayoutPanel4.ResumeLayout(false);
        this.tableLayoutPanel4.PerformLayout();
        this.ResumeLayout(false);

    }

}
