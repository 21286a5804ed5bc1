namespace BelvaliaMain
{
    partial class BelvaliaMainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BelvaliaMainForm));
            this.button_StartGame = new System.Windows.Forms.Button();
            this.button_LoadInformation = new System.Windows.Forms.Button();
            this.label_Information = new System.Windows.Forms.Label();
            this.textBox_Information = new System.Windows.Forms.TextBox();
            this.textBox_Output = new System.Windows.Forms.TextBox();
            this.timer_Update = new System.Windows.Forms.Timer(this.components);
            this.label_Time = new System.Windows.Forms.Label();
            this.label_RemainingTime = new System.Windows.Forms.Label();
            this.button_Pause = new System.Windows.Forms.Button();
            this.button_Resume = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.textBox_ContestId = new System.Windows.Forms.TextBox();
            this.label_ContestId = new System.Windows.Forms.Label();
            this.label_ContestPassward = new System.Windows.Forms.Label();
            this.textBox_ContestPassword = new System.Windows.Forms.TextBox();
            this.button_Connect = new System.Windows.Forms.Button();
            this.checkBox_RunGameEditor = new System.Windows.Forms.CheckBox();
            this.checkBox_RunVisualizer = new System.Windows.Forms.CheckBox();
            this.button_Reset = new System.Windows.Forms.Button();
            this.button_RunLogPlayer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_StartGame
            // 
            resources.ApplyResources(this.button_StartGame, "button_StartGame");
            this.button_StartGame.Name = "button_StartGame";
            this.button_StartGame.UseVisualStyleBackColor = true;
            this.button_StartGame.Click += new System.EventHandler(this.button_StartGame_Click);
            // 
            // button_LoadInformation
            // 
            resources.ApplyResources(this.button_LoadInformation, "button_LoadInformation");
            this.button_LoadInformation.Name = "button_LoadInformation";
            this.button_LoadInformation.UseVisualStyleBackColor = true;
            this.button_LoadInformation.Click += new System.EventHandler(this.button_LoadInformation_Click);
            // 
            // label_Information
            // 
            resources.ApplyResources(this.label_Information, "label_Information");
            this.label_Information.Name = "label_Information";
            // 
            // textBox_Information
            // 
            resources.ApplyResources(this.textBox_Information, "textBox_Information");
            this.textBox_Information.Name = "textBox_Information";
            this.textBox_Information.ReadOnly = true;
            // 
            // textBox_Output
            // 
            this.textBox_Output.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.textBox_Output, "textBox_Output");
            this.textBox_Output.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_Output.Name = "textBox_Output";
            this.textBox_Output.ReadOnly = true;
            // 
            // timer_Update
            // 
            this.timer_Update.Interval = 10;
            this.timer_Update.Tick += new System.EventHandler(this.timer_Update_Tick);
            // 
            // label_Time
            // 
            this.label_Time.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label_Time, "label_Time");
            this.label_Time.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_Time.Name = "label_Time";
            // 
            // label_RemainingTime
            // 
            this.label_RemainingTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label_RemainingTime, "label_RemainingTime");
            this.label_RemainingTime.ForeColor = System.Drawing.Color.Red;
            this.label_RemainingTime.Name = "label_RemainingTime";
            // 
            // button_Pause
            // 
            resources.ApplyResources(this.button_Pause, "button_Pause");
            this.button_Pause.Name = "button_Pause";
            this.button_Pause.UseVisualStyleBackColor = true;
            this.button_Pause.Click += new System.EventHandler(this.button_Pause_Click);
            // 
            // button_Resume
            // 
            resources.ApplyResources(this.button_Resume, "button_Resume");
            this.button_Resume.Name = "button_Resume";
            this.button_Resume.UseVisualStyleBackColor = true;
            this.button_Resume.Click += new System.EventHandler(this.button_Resume_Click);
            // 
            // button_Close
            // 
            resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // textBox_ContestId
            // 
            resources.ApplyResources(this.textBox_ContestId, "textBox_ContestId");
            this.textBox_ContestId.Name = "textBox_ContestId";
            // 
            // label_ContestId
            // 
            resources.ApplyResources(this.label_ContestId, "label_ContestId");
            this.label_ContestId.Name = "label_ContestId";
            // 
            // label_ContestPassward
            // 
            resources.ApplyResources(this.label_ContestPassward, "label_ContestPassward");
            this.label_ContestPassward.Name = "label_ContestPassward";
            // 
            // textBox_ContestPassword
            // 
            resources.ApplyResources(this.textBox_ContestPassword, "textBox_ContestPassword");
            this.textBox_ContestPassword.Name = "textBox_ContestPassword";
            // 
            // button_Connect
            // 
            resources.ApplyResources(this.button_Connect, "button_Connect");
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // checkBox_RunGameEditor
            // 
            resources.ApplyResources(this.checkBox_RunGameEditor, "checkBox_RunGameEditor");
            this.checkBox_RunGameEditor.Checked = true;
            this.checkBox_RunGameEditor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_RunGameEditor.Name = "checkBox_RunGameEditor";
            this.checkBox_RunGameEditor.UseVisualStyleBackColor = true;
            // 
            // checkBox_RunVisualizer
            // 
            resources.ApplyResources(this.checkBox_RunVisualizer, "checkBox_RunVisualizer");
            this.checkBox_RunVisualizer.Checked = true;
            this.checkBox_RunVisualizer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_RunVisualizer.Name = "checkBox_RunVisualizer";
            this.checkBox_RunVisualizer.UseVisualStyleBackColor = true;
            // 
            // button_Reset
            // 
            resources.ApplyResources(this.button_Reset, "button_Reset");
            this.button_Reset.Name = "button_Reset";
            this.button_Reset.UseVisualStyleBackColor = true;
            this.button_Reset.Click += new System.EventHandler(this.button_Reset_Click);
            // 
            // button_RunLogPlayer
            // 
            resources.ApplyResources(this.button_RunLogPlayer, "button_RunLogPlayer");
            this.button_RunLogPlayer.Name = "button_RunLogPlayer";
            this.button_RunLogPlayer.UseVisualStyleBackColor = true;
            this.button_RunLogPlayer.Click += new System.EventHandler(this.button_RunLogPlayer_Click);
            // 
            // BelvaliaMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_RunLogPlayer);
            this.Controls.Add(this.button_Reset);
            this.Controls.Add(this.checkBox_RunVisualizer);
            this.Controls.Add(this.checkBox_RunGameEditor);
            this.Controls.Add(this.button_Connect);
            this.Controls.Add(this.label_ContestPassward);
            this.Controls.Add(this.textBox_ContestPassword);
            this.Controls.Add(this.label_ContestId);
            this.Controls.Add(this.textBox_ContestId);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.button_Resume);
            this.Controls.Add(this.button_Pause);
            this.Controls.Add(this.label_RemainingTime);
            this.Controls.Add(this.label_Time);
            this.Controls.Add(this.textBox_Output);
            this.Controls.Add(this.textBox_Information);
            this.Controls.Add(this.label_Information);
            this.Controls.Add(this.button_LoadInformation);
            this.Controls.Add(this.button_StartGame);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BelvaliaMainForm";
            this.Load += new System.EventHandler(this.BelvaliaMainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BelvaliaMainForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_StartGame;
        private System.Windows.Forms.Button button_LoadInformation;
        private System.Windows.Forms.Label label_Information;
        private System.Windows.Forms.TextBox textBox_Information;
        private System.Windows.Forms.TextBox textBox_Output;
        private System.Windows.Forms.Timer timer_Update;
        private System.Windows.Forms.Label label_Time;
        private System.Windows.Forms.Label label_RemainingTime;
        private System.Windows.Forms.Button button_Pause;
        private System.Windows.Forms.Button button_Resume;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.TextBox textBox_ContestId;
        private System.Windows.Forms.Label label_ContestId;
        private System.Windows.Forms.Label label_ContestPassward;
        private System.Windows.Forms.TextBox textBox_ContestPassword;
        private System.Windows.Forms.Button button_Connect;
        private System.Windows.Forms.CheckBox checkBox_RunGameEditor;
        private System.Windows.Forms.CheckBox checkBox_RunVisualizer;
        private System.Windows.Forms.Button button_Reset;
        private System.Windows.Forms.Button button_RunLogPlayer;

    }
}
