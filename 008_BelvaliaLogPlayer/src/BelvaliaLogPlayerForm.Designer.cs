namespace BelvaliaLogPlayer
{
    partial class BelvaliaLogPlayerForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BelvaliaLogPlayerForm));
            this.hScrollBar_CurrentFrame = new System.Windows.Forms.HScrollBar();
            this.pictureBox_Map = new System.Windows.Forms.PictureBox();
            this.pictureBox_Pallet = new System.Windows.Forms.PictureBox();
            this.button_Open = new System.Windows.Forms.Button();
            this.button_NextSession = new System.Windows.Forms.Button();
            this.textBox_Frame = new System.Windows.Forms.TextBox();
            this.checkBox_ResultVisibled = new System.Windows.Forms.CheckBox();
            this.button_PreviousSession = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Map)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Pallet)).BeginInit();
            this.SuspendLayout();
            // 
            // hScrollBar_CurrentFrame
            // 
            this.hScrollBar_CurrentFrame.LargeChange = 1;
            resources.ApplyResources(this.hScrollBar_CurrentFrame, "hScrollBar_CurrentFrame");
            this.hScrollBar_CurrentFrame.Maximum = 1000;
            this.hScrollBar_CurrentFrame.Name = "hScrollBar_CurrentFrame";
            this.hScrollBar_CurrentFrame.ValueChanged += new System.EventHandler(this.hScrollBar_CurrentFrame_ValueChanged);
            // 
            // pictureBox_Map
            // 
            this.pictureBox_Map.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pictureBox_Map, "pictureBox_Map");
            this.pictureBox_Map.Name = "pictureBox_Map";
            this.pictureBox_Map.TabStop = false;
            this.pictureBox_Map.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Map_Paint);
            // 
            // pictureBox_Pallet
            // 
            this.pictureBox_Pallet.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pictureBox_Pallet, "pictureBox_Pallet");
            this.pictureBox_Pallet.Name = "pictureBox_Pallet";
            this.pictureBox_Pallet.TabStop = false;
            // 
            // button_Open
            // 
            resources.ApplyResources(this.button_Open, "button_Open");
            this.button_Open.Name = "button_Open";
            this.button_Open.UseVisualStyleBackColor = true;
            this.button_Open.Click += new System.EventHandler(this.button_Open_Click);
            // 
            // button_NextSession
            // 
            resources.ApplyResources(this.button_NextSession, "button_NextSession");
            this.button_NextSession.Name = "button_NextSession";
            this.button_NextSession.UseVisualStyleBackColor = true;
            this.button_NextSession.Click += new System.EventHandler(this.button_NextSession_Click);
            // 
            // textBox_Frame
            // 
            resources.ApplyResources(this.textBox_Frame, "textBox_Frame");
            this.textBox_Frame.Name = "textBox_Frame";
            this.textBox_Frame.ReadOnly = true;
            // 
            // checkBox_ResultVisibled
            // 
            resources.ApplyResources(this.checkBox_ResultVisibled, "checkBox_ResultVisibled");
            this.checkBox_ResultVisibled.Name = "checkBox_ResultVisibled";
            this.checkBox_ResultVisibled.UseVisualStyleBackColor = true;
            this.checkBox_ResultVisibled.CheckedChanged += new System.EventHandler(this.checkBox_ResultVisibled_CheckedChanged);
            // 
            // button_PreviousSession
            // 
            resources.ApplyResources(this.button_PreviousSession, "button_PreviousSession");
            this.button_PreviousSession.Name = "button_PreviousSession";
            this.button_PreviousSession.UseVisualStyleBackColor = true;
            this.button_PreviousSession.Click += new System.EventHandler(this.button_PreviousSession_Click);
            // 
            // BelvaliaLogPlayerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_PreviousSession);
            this.Controls.Add(this.checkBox_ResultVisibled);
            this.Controls.Add(this.textBox_Frame);
            this.Controls.Add(this.button_NextSession);
            this.Controls.Add(this.button_Open);
            this.Controls.Add(this.pictureBox_Pallet);
            this.Controls.Add(this.pictureBox_Map);
            this.Controls.Add(this.hScrollBar_CurrentFrame);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BelvaliaLogPlayerForm";
            this.Load += new System.EventHandler(this.BelvaliaLogPlayerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Map)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Pallet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
