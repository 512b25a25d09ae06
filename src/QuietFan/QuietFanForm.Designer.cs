namespace QuietFan
{
    partial class QuietFanForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuietFanForm));
            this.modelabel = new System.Windows.Forms.Label();
            this.contentlabel = new System.Windows.Forms.Label();
            this.quietmodebutton = new System.Windows.Forms.Button();
            this.iconpictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.iconpictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // modelabel
            // 
            this.modelabel.BackColor = System.Drawing.Color.Transparent;
            this.modelabel.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.modelabel.ForeColor = System.Drawing.Color.White;
            this.modelabel.Location = new System.Drawing.Point(129, 14);
            this.modelabel.Name = "modelabel";
            this.modelabel.Size = new System.Drawing.Size(227, 50);
            this.modelabel.TabIndex = 0;
            this.modelabel.Text = "Quiet Fan DESACTIVADO";
            this.modelabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // contentlabel
            // 
            this.contentlabel.BackColor = System.Drawing.Color.Transparent;
            this.contentlabel.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.contentlabel.ForeColor = System.Drawing.Color.White;
            this.contentlabel.Location = new System.Drawing.Point(132, 76);
            this.contentlabel.Name = "contentlabel";
            this.contentlabel.Size = new System.Drawing.Size(226, 100);
            this.contentlabel.TabIndex = 2;
            this.contentlabel.Text = "Configuración de alto rendimiento con velocidad del ventilador más alta para una mayor refrigeración.";
            // 
            // quietmodebutton
            // 
            this.quietmodebutton.BackColor = System.Drawing.Color.DarkGray;
            this.quietmodebutton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.quietmodebutton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.quietmodebutton.FlatAppearance.BorderSize = 0;
            this.quietmodebutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.quietmodebutton.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.quietmodebutton.ForeColor = System.Drawing.Color.White;
            this.quietmodebutton.Image = global::QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_16;
            this.quietmodebutton.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.quietmodebutton.Location = new System.Drawing.Point(14, 115);
            this.quietmodebutton.Name = "quietmodebutton";
            this.quietmodebutton.Size = new System.Drawing.Size(105, 65);
            this.quietmodebutton.TabIndex = 5;
            this.quietmodebutton.Text = "Quiet Fan DESACTIVADO";
            this.quietmodebutton.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.quietmodebutton.UseVisualStyleBackColor = false;
            this.quietmodebutton.Click += new System.EventHandler(this.quietmodebutton_click);
            this.quietmodebutton.MouseEnter += quietmodebutton_mouseEnter;
            this.quietmodebutton.MouseLeave += quietmodebutton_mouseLeave;
            // 
            // iconpictureBox
            // 
            this.iconpictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconpictureBox.Image = global::QuietFan.Properties.Resources.briveria_quitemode_off_targetsize_96;
            this.iconpictureBox.Location = new System.Drawing.Point(32, 32);
            this.iconpictureBox.Name = "iconpictureBox";
            this.iconpictureBox.Size = new System.Drawing.Size(60, 60);
            this.iconpictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.iconpictureBox.TabIndex = 1;
            this.iconpictureBox.TabStop = false;
            // 
            // QuietFanForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.ClientSize = new System.Drawing.Size(372, 192);
            this.Controls.Add(this.quietmodebutton);
            this.Controls.Add(this.contentlabel);
            this.Controls.Add(this.iconpictureBox);
            this.Controls.Add(this.modelabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "QuietFanForm";
            this.Opacity = 0.9D;
            this.Text = "QuietFan";
            ((System.ComponentModel.ISupportInitialize)(this.iconpictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Label modelabel;
        private System.Windows.Forms.PictureBox iconpictureBox;
        private System.Windows.Forms.Label contentlabel;
        private System.Windows.Forms.Button quietmodebutton;
    }
}
