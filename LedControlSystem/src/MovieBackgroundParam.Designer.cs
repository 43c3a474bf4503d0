namespace LedControlSystem
{
    partial class MovieBackgroundParam
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MovieBackgroundParam));
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.pictureBox_Color = new System.Windows.Forms.PictureBox();
            this.textBox_Value = new System.Windows.Forms.TextBox();
            this.pictureBox_Button = new System.Windows.Forms.PictureBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Color)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Button)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox_Name
            // 
            this.textBox_Name.BackColor = System.Drawing.Color.White;
            this.textBox_Name.Font = new System.Drawing.Font("宋体", 8.5F);
            this.textBox_Name.Location = new System.Drawing.Point(0, 0);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.ReadOnly = true;
            this.textBox_Name.Size = new System.Drawing.Size(100, 20);
            this.textBox_Name.TabIndex = 0;
            // 
            // pictureBox_Color
            // 
            this.pictureBox_Color.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_Color.Location = new System.Drawing.Point(102, 3);
            this.pictureBox_Color.Name = "pictureBox_Color";
            this.pictureBox_Color.Size = new System.Drawing.Size(15, 15);
            this.pictureBox_Color.TabIndex = 1;
            this.pictureBox_Color.TabStop = false;
            // 
            // textBox_Value
            // 
            this.textBox_Value.BackColor = System.Drawing.Color.White;
            this.textBox_Value.Font = new System.Drawing.Font("宋体", 8.5F);
            this.textBox_Value.Location = new System.Drawing.Point(99, 0);
            this.textBox_Value.Name = "textBox_Value";
            this.textBox_Value.Size = new System.Drawing.Size(100, 20);
            this.textBox_Value.TabIndex = 2;
            // 
            // pictureBox_Button
            // 
            this.pictureBox_Button.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Button.Image")));
            this.pictureBox_Button.Location = new System.Drawing.Point(178, 4);
            this.pictureBox_Button.Name = "pictureBox_Button";
            this.pictureBox_Button.Size = new System.Drawing.Size(15, 13);
            this.pictureBox_Button.TabIndex = 3;
            this.pictureBox_Button.TabStop = false;
            this.pictureBox_Button.Click += new System.EventHandler(this.pictureBox_Button_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Font = new System.Drawing.Font("宋体", 9F);
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(99, 0);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(100, 20);
            this.comboBox1.TabIndex = 4;
            // 
            // MovieBackgroundParam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox_Color);
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.pictureBox_Button);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.textBox_Value);
            this.Name = "MovieBackgroundParam";
            this.Size = new System.Drawing.Size(199, 20);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Color)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Button)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.PictureBox pictureBox_Color;
        private System.Windows.Forms.TextBox textBox_Value;
        private System.Windows.Forms.PictureBox pictureBox_Button;
        private System.Windows.Forms.ComboBox comboBox1;
    }
}
