using System;

namespace BelvaliaGameEditor
{
	partial class BelvaliaGameEditorForm
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージリソースは破棄する場合は true を指定して下さい。</param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BelvaliaGameEditorForm));
			this.label_ContestId = new System.Windows.Forms.Label();
			this.textBox_ContestId = new System.Windows.Forms.TextBox();
			this.textBox_ContestPassword = new System.Windows.Forms.TextBox();
			this.label_Passward = new System.Windows.Forms.Label();
			this.label_GameTitle = new System.Windows.Forms.Label();
			this.textBox_GameTitle = new System.Windows.Forms.TextBox();
			this.label_SessionLimit = new System.Windows.Forms.Label();
			this.pictureBox_Map = new System.Windows.Forms.PictureBox();
			this.pictureBox_Pallet = new System.Windows.Forms.PictureBox();
			this.pictureBox_CurrentColor = new System.Windows.Forms.PictureBox();
			this.label_Team1 = new System.Windows.Forms.Label();
			this.comboBox_Team1 = new System.Windows.Forms.ComboBox();
			this.comboBox_SessionLimit = new System.Windows.Forms.ComboBox();
			this.comboBox_Team2 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBox_Team3 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBox_Team4 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBox_Team5 = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBox_Team6 = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.button_Save = new System.Windows.Forms.Button();
			this.button_Open = new System.Windows.Forms.Button();
			this.button_Close = new System.Windows.Forms.Button();
			this.button_CreateGame = new System.Windows.Forms.Button();
			this.label_Map = new System.Windows.Forms.Label();
			this.button_DownloadTeamAccounts = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Map)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Pallet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_CurrentColor)).BeginInit();
			this.SuspendLayout();
			//
			// label_ContestId
			//
			resources.ApplyResources(this.label_ContestId, "label_ContestId");
			this.label_ContestId.Name = "label_ContestId";
			//
			// textBox_ContestId
			//
			resources.ApplyResources(this.textBox_ContestId, "textBox_ContestId");
			this.textBox_ContestId.Name = "textBox_ContestId";
			//
			// textBox_ContestPassword
			//
			resources.ApplyResources(this.textBox_ContestPassword, "textBox_ContestPassword");
			this.textBox_ContestPassword.Name = "textBox_ContestPassword";
			this.textBox_ContestPassword.UseSystemPasswordChar = true;
			//
			// label_Passward
			//
			resources.ApplyResources(this.label_Passward, "label_Passward");
			this.label_Passward.Name = "label_Passward";
			//
			// label_GameTitle
			//
			resources.ApplyResources(this.label_GameTitle, "label_GameTitle");
			this.label_GameTitle.Name = "label_GameTitle";
			//
			// textBox_GameTitle
			//
			resources.ApplyResources(this.textBox_GameTitle, "textBox_GameTitle");
			this.textBox_GameTitle.Name = "textBox_GameTitle";
			//
			// label_SessionLimit
			//
			resources.ApplyResources(this.label_SessionLimit, "label_SessionLimit");
			this.label_SessionLimit.Name = "label_SessionLimit";
			//
			// pictureBox_Map
			//
			this.pictureBox_Map.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pictureBox_Map, "pictureBox_Map");
			this.pictureBox_Map.Name = "pictureBox_Map";
			this.pictureBox_Map.TabStop = false;
			this.pictureBox_Map.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Map_MouseMove);
			this.pictureBox_Map.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Map_MouseDown);
			this.pictureBox_Map.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Map_Paint);
			//
			// pictureBox_Pallet
			//
			this.pictureBox_Pallet.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pictureBox_Pallet, "pictureBox_Pallet");
			this.pictureBox_Pallet.Name = "pictureBox_Pallet";
			this.pictureBox_Pallet.TabStop = false;
			this.pictureBox_Pallet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Pallet_MouseDown);
			//
			// pictureBox_CurrentColor
			//
			this.pictureBox_CurrentColor.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pictureBox_CurrentColor, "pictureBox_CurrentColor");
			this.pictureBox_CurrentColor.Name = "pictureBox_CurrentColor";
			this.pictureBox_CurrentColor.TabStop = false;
			this.pictureBox_CurrentColor.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_CurrentColor_Paint);
			//
			// label_Team1
			//
			resources.ApplyResources(this.label_Team1, "label_Team1");
			this.label_Team1.Name = "label_Team1";
			//
			// comboBox_Team1
			//
			resources.ApplyResources(this.comboBox_Team1, "comboBox_Team1");
			this.comboBox_Team1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Team1.FormattingEnabled = true;
			this.comboBox_Team1.Name = "comboBox_Team1";
			//
			// comboBox_SessionLimit
			//
			resources.ApplyResources(this.comboBox_SessionLimit, "comboBox_SessionLimit");
			this.comboBox_SessionLimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_SessionLimit.FormattingEnabled = true;
			this.comboBox_SessionLimit.Name = "comboBox_SessionLimit";
			//
			// comboBox_Team2
			//
			resources.ApplyResources(this.comboBox_Team2, "comboBox_Team2");
			this.comboBox_Team2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Team2.FormattingEnabled = true;
			this.comboBox_Team2.Name = "comboBox_Team2";
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			//
			// comboBox_Team3
			//
			resources.ApplyResources(this.comboBox_Team3, "comboBox_Team3");
			this.comboBox_Team3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Team3.FormattingEnabled = true;
			this.comboBox_Team3.Name = "comboBox_Team3";
			//
			// label2
			//
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			//
			// comboBox_Team4
			//
			resources.ApplyResources(this.comboBox_Team4, "comboBox_Team4");
			this.comboBox_Team4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Team4.FormattingEnabled = true;
			this.comboBox_Team4.Name = "comboBox_Team4";
			//
			// label3
			//
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			//
			// comboBox_Team5
			//
			resources.ApplyResources(this.comboBox_Team5, "comboBox_Team5");
			this.comboBox_Team5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Team5.FormattingEnabled = true;
			this.comboBox_Team5.Name = "comboBox_Team5";
			//
			// label4
			//
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			//
			// comboBox_Team6
			//
			resources.ApplyResources(this.comboBox_Team6, "comboBox_Team6");
			this.comboBox_Team6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Team6.FormattingEnabled = true;
			this.comboBox_Team6.Name = "comboBox_Team6";
			//
			// label5
			//
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			//
			// button_Save
			//
			resources.ApplyResources(this.button_Save, "button_Save");
			this.button_Save.Name = "button_Save";
			this.button_Save.UseVisualStyleBackColor = true;
			this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
			//
			// button_Open
			//
			resources.ApplyResources(this.button_Open, "button_Open");
			this.button_Open.Name = "button_Open";
			this.button_Open.UseVisualStyleBackColor = true;
			this.button_Open.Click += new System.EventHandler(this.button_Open_Click);
			//
			// button_Close
			//
			resources.ApplyResources(this.button_Close, "button_Close");
			this.button_Close.Name = "button_Close";
			this.button_Close.UseVisualStyleBackColor = true;
			this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
			//
			// button_CreateGame
			//
			resources.ApplyResources(this.button_CreateGame, "button_CreateGame");
			this.button_CreateGame.Name = "button_CreateGame";
			this.button_CreateGame.UseVisualStyleBackColor = true;
			this.button_CreateGame.Click += new System.EventHandler(this.button_CreateGame_Click);
			//
			// label_Map
			//
			resources.ApplyResources(this.label_Map, "label_Map");
			this.label_Map.Name = "label_Map";
			//
			// button_DownloadTeamAccounts
			//
			resources.ApplyResources(this.button_DownloadTeamAccounts, "button_DownloadTeamAccounts");
			this.button_DownloadTeamAccounts.Name = "button_DownloadTeamAccounts";
			this.button_DownloadTeamAccounts.UseVisualStyleBackColor = true;
			this.button_DownloadTeamAccounts.Click += new System.EventHandler(this.button_DownloadTeamAccounts_Click);
			//
			// $this
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.button_DownloadTeamAccounts);
			this.Controls.Add(this.label_Map);
			this.Controls.Add(this.button_CreateGame);
			this.Controls.Add(this.button_Close);
			this.Controls.Add(this.button_Open);
			this.Controls.Add(this.button_Save);
			this.Controls.Add(this.comboBox_Team6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.comboBox_Team5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.comboBox_Team4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBox_Team3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBox_Team2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox_SessionLimit);
			this.Controls.Add(this.comboBox_Team1);
			this.Controls.Add(this.label_Team1);
			this.Controls.Add(this.pictureBox_CurrentColor);
			this.Controls.Add(this.pictureBox_Pallet);
			this.Controls.Add(this.pictureBox_Map);
			this.Controls.Add(this.label_SessionLimit);
			this.Controls.Add(this.textBox_GameTitle);
			this.Controls.Add(this.label_GameTitle);
			this.Controls.Add(this.textBox_ContestPassword);
			this.Controls.Add(this.label_Passward);
			this.Controls.Add(this.textBox_ContestId);
			this.Controls.Add(this.label_ContestId);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "BelvaliaGameEditorForm";
			this.Load += new System.EventHandler(this.BelvaliaGameEditorForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Map)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Pallet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_CurrentColor)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label_ContestId;
		private System.Windows.Forms.TextBox textBox_ContestId;
		private System.Windows.Forms.TextBox textBox_ContestPassword;
		private System.Windows.Forms.Label label_Passward;
		private System.Windows.Forms.Label label_GameTitle;
		private System.Windows.Forms.TextBox textBox_GameTitle;
		private System.Windows.Forms.Label label_SessionLimit;
		private System.Windows.Forms.PictureBox pictureBox_Map;
		private System.Windows.Forms.PictureBox pictureBox_Pallet;
		private System.Windows.Forms.PictureBox pictureBox_CurrentColor;
		private System.Windows.Forms.Label label_Team1;
		private System.Windows.Forms.ComboBox comboBox_SessionLimit;
		private System.Windows.Forms.ComboBox comboBox_Team2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox_Team3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBox_Team4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBox_Team5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBox_Team6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button button_Save;
		private System.Windows.Forms.Button button_Open;
		private System.Windows.Forms.Button button_Close;
		private System.Windows.Forms.Button button_CreateGame;
		private class Team
		{
			public Team(int theTeamId, String theStr)
			{
				teamId = theTeamId;
				str = theStr;
			}
			public int teamId;
			public String str;
			public override String ToString()
			{
				return str;
			}
		}

		private class Session
		{
			public Session(int theNumber)
			{
				this.number = theNumber;
				this.str = this.number + " (" + String.Format("{0}:{1:00}",
					this.number * 3 / 60, this.number * 3 % 60) + ")";
			}
			public int number;
			public String str;
			public override String ToString()
			{
				return str;
			}
		}

		private System.Windows.Forms.ComboBox comboBox_Team1;
		private System.Windows.Forms.Label label_Map;
		private System.Windows.Forms.Button button_DownloadTeamAccounts;
	}
}
