/*
 * A modal dialog that asks the user for one whole number within a range, driven entirely through
 * the static ShowDialog helper. ShowDialog builds a new dialog, copies the caption, prompt, limits
 * and hex display mode onto the numeric box, shows it modally, and reads the box's value back
 * before the dialog is disposed. When the dialog loads, the box takes focus with all its text
 * selected, so typing replaces the preset number.
 */
namespace ZenriVel.CommonControls
{
    /// <summary>
    /// Dialog to pick a number between allowed ranges
    /// </summary>
    public class InputNumber : FormFixedDialog
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblPrompt;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnCancel;
        private Button btnOK;
        private NumericUpDown numericUpDown1;

        public InputNumber()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a dialog with an NumericUpDown control set to the parameters
        /// passed to this function. Control clamps the selectable value to be between minValue and
        /// maxValue and initially selects initialValue.
        /// </summary>
        /// <param name="caption">Caption of the dialog. If empty or null, the application's product name is used as the caption.</param>
        /// <param name="minValue">Minimum value of the NumericUpDown control.</param>
        /// <param name="maxValue">Maximum value of the NumericUpDown control.</param>
        /// <param name="initialValue">Initial value of the NumericUpDown control.</param>
        /// <param name="selectedValue">Output value contained by the control when the user selects OK.</param>
        /// <returns>DialogResult from displaying the dialog box.</returns>
        public static DialogResult ShowDialog(string caption, string prompt, int minValue, int maxValue, int initialValue, bool hex, out int selectedValue)
        {
            using (InputNumber dialog = new InputNumber())
            {
                dialog.Text = string.IsNullOrEmpty(caption) ? Application.ProductName : caption;

                // When no prompt is given, the label keeps its designer text "Enter data".
                if (!string.IsNullOrEmpty(prompt))
                {
                    dialog.lblPrompt.Text = prompt;
                }

                dialog.numericUpDown1.Minimum = minValue;
                dialog.numericUpDown1.Maximum = maxValue;
                // The initial value is clamped because NumericUpDown rejects a Value outside
                // Minimum..Maximum; for example, min 1, max 512 and initial 0 gives 1.
                dialog.numericUpDown1.Value = Math.Min(maxValue, Math.Max(minValue, initialValue));

                dialog.numericUpDown1.Hexadecimal = hex;

                var result = dialog.ShowDialog();
                // This value is read whatever button closed the dialog, so on Cancel it still
                // holds the box's last value and callers must check the returned result.
                selectedValue = (int)dialog.numericUpDown1.Value;
                return result;
            }
        }

        private void InputNumber_Load(object sender, EventArgs e)
        {
            this.numericUpDown1.Select();
            // Selecting the whole text lets the first keystroke overwrite the value instead of
            // appending to it.
            this.numericUpDown1.Select(0, this.numericUpDown1.Text.Length);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblPrompt = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.numericUpDown1 = new NumericUpDown();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDown1).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lblPrompt, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDown1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(277, 123);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.lblPrompt.Dock = DockStyle.Bottom;
            this.lblPrompt.Location = new Point(12, 31);
            this.lblPrompt.Margin = new Padding(12, 12, 12, 1);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new Size(253, 15);
            this.lblPrompt.TabIndex = 2;
            this.lblPrompt.Text = "Enter data";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Right;
            this.tableLayoutPanel2.Location = new Point(76, 79);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new Size(198, 41);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.None;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(105, 7);
            this.btnCancel.Margin = new Padding(6, 0, 6, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 27);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.None;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(6, 7);
            this.btnOK.Margin = new Padding(6, 0, 6, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 27);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new Point(12, 50);
            this.numericUpDown1.Margin = new Padding(12, 3, 3, 3);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(140, 23);
            this.numericUpDown1.TabIndex = 4;
            // 
            // InputNumber
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(277, 123);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InputNumber";
            this.Text = "Select Value";
            this.Load += new EventHandler(this.InputNumber_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.numericUpDown1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
