/*
 * A fixed-size dialog that edits two database-wide contact settings and runs maintenance on the
 * shared database. On load it reads the AnyDelete and RemoveDeleted values from the Data table
 * into the controls, and on close it writes them back, so those edits apply only once the form
 * closes. Each button instead acts at once: one restores contacts marked deleted, one permanently
 * deletes them, and one overwrites the LockUser entry. All database work goes through the static
 * OLEDBAccess helpers, and the flags are stored as strings converted by StaticSystem.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CWOutlookShare
{
	/// <summary>
	/// Summary description for Administer.
	/// </summary>
	public class Administer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbCreatorDelete;
		private System.Windows.Forms.RadioButton rbAnyDelete;
		private System.Windows.Forms.CheckBox cbRemoveDeleted;
		private System.Windows.Forms.Button btnRemoveDeleted;
		private System.Windows.Forms.Button btnRestoreDeleted;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnClearDBLock;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Administer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Reuses the static background bitmap held by CWOSForm.
			this.BackgroundImage=CWOSForm.bmpBack;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Administer));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnRestoreDeleted = new System.Windows.Forms.Button();
			this.cbRemoveDeleted = new System.Windows.Forms.CheckBox();
			this.rbAnyDelete = new System.Windows.Forms.RadioButton();
			this.rbCreatorDelete = new System.Windows.Forms.RadioButton();
			this.btnRemoveDeleted = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnClearDBLock = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.btnClearDBLock);
			this.groupBox1.Controls.Add(this.btnRestoreDeleted);
			this.groupBox1.Controls.Add(this.cbRemoveDeleted);
			this.groupBox1.Controls.Add(this.rbAnyDelete);
			this.groupBox1.Controls.Add(this.rbCreatorDelete);
			this.groupBox1.Controls.Add(this.btnRemoveDeleted);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(312, 168);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Contacts";
			// 
			// btnRestoreDeleted
			// 
			this.btnRestoreDeleted.BackColor = System.Drawing.SystemColors.Control;
			this.btnRestoreDeleted.Location = new System.Drawing.Point(176, 88);
			this.btnRestoreDeleted.Name = "btnRestoreDeleted";
			this.btnRestoreDeleted.Size = new System.Drawing.Size(96, 32);
			this.btnRestoreDeleted.TabIndex = 3;
			this.btnRestoreDeleted.Text = "Restore deleted contacts";
			this.btnRestoreDeleted.Click += new System.EventHandler(this.btnRestoreDeleted_Click);
			// 
			// cbRemoveDeleted
			// 
			this.cbRemoveDeleted.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cbRemoveDeleted.Location = new System.Drawing.Point(8, 64);
			this.cbRemoveDeleted.Name = "cbRemoveDeleted";
			this.cbRemoveDeleted.Size = new System.Drawing.Size(296, 24);
			this.cbRemoveDeleted.TabIndex = 2;
			this.cbRemoveDeleted.Text = "Remove deleted contacts from database automatically";
			// 
			// rbAnyDelete
			// 
			this.rbAnyDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rbAnyDelete.Location = new System.Drawing.Point(8, 40);
			this.rbAnyDelete.Name = "rbAnyDelete";
			this.rbAnyDelete.Size = new System.Drawing.Size(216, 24);
			this.rbAnyDelete.TabIndex = 1;
			this.rbAnyDelete.Text = "Anyone can delete a contact";
			// 
			// rbCreatorDelete
			// 
			this.rbCreatorDelete.Checked = true;
			this.rbCreatorDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rbCreatorDelete.Location = new System.Drawing.Point(8, 16);
			this.rbCreatorDelete.Name = "rbCreatorDelete";
			this.rbCreatorDelete.Size = new System.Drawing.Size(216, 24);
			this.rbCreatorDelete.TabIndex = 0;
			this.rbCreatorDelete.TabStop = true;
			this.rbCreatorDelete.Text = "Only the creator can delete a contact";
			// 
			// btnRemoveDeleted
			// 
			this.btnRemoveDeleted.BackColor = System.Drawing.SystemColors.Control;
			this.btnRemoveDeleted.Location = new System.Drawing.Point(40, 88);
			this.btnRemoveDeleted.Name = "btnRemoveDeleted";
			this.btnRemoveDeleted.Size = new System.Drawing.Size(96, 32);
			this.btnRemoveDeleted.TabIndex = 1;
			this.btnRemoveDeleted.Text = "Remove deleted contacts";
			this.btnRemoveDeleted.Click += new System.EventHandler(this.btnRemoveDeleted_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(104, 184);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(120, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnClearDBLock
			// 
			this.btnClearDBLock.BackColor = System.Drawing.SystemColors.Control;
			this.btnClearDBLock.Location = new System.Drawing.Point(108, 128);
			this.btnClearDBLock.Name = "btnClearDBLock";
			this.btnClearDBLock.Size = new System.Drawing.Size(96, 32);
			this.btnClearDBLock.TabIndex = 4;
			this.btnClearDBLock.Text = "Clear database lock";
			this.btnClearDBLock.Click += new System.EventHandler(this.btnClearDBLock_Click);
			// 
			// Administer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(330, 223);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Administer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Administer Database";
			this.Load += new System.EventHandler(this.Administer_Load);
			this.Closed += new System.EventHandler(this.Administer_Closed);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void Administer_Load(object sender, System.EventArgs e)
		{
			// Only rbAnyDelete is set. True unchecks rbCreatorDelete through radio grouping in the
			// group box, while false leaves the designer default with rbCreatorDelete checked.
			this.rbAnyDelete.Checked = StaticSystem.StrToBool(OLEDBAccess.GetSingleString(
				"SELECT DataValue FROM Data WHERE DataName = 'AnyDelete'"));
			this.cbRemoveDeleted.Checked = StaticSystem.StrToBool(OLEDBAccess.GetSingleString(
				"SELECT DataValue FROM Data WHERE DataName = 'RemoveDeleted'"));
		}

		/// <summary>
		/// Runs however the form is closed, so the current choices are always saved and there is no
		/// cancel path.
		/// </summary>
		private void Administer_Closed(object sender, System.EventArgs e)
		{
			// The BoolToStr result is placed inside quotes in the SQL, matching the strings that
			// StrToBool reads back on load.
			OLEDBAccess.ExecuteQuery("UPDATE Data SET DataValue = '" + StaticSystem.BoolToStr(this.rbAnyDelete.Checked) + "' WHERE DataName = 'AnyDelete'");
			OLEDBAccess.ExecuteQuery("UPDATE Data SET DataValue = '" + StaticSystem.BoolToStr(this.cbRemoveDeleted.Checked) + "' WHERE DataName = 'RemoveDeleted'");
		}

		private void btnRestoreDeleted_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("Are you sure you want to restore all contacts marked as deleted in the database?" +
				"\n\nNB: This operation will not restore contacts permanently deleted by the 'Remove Deleted Contacts' button or by the 'remove deleted contacts automatically' option.", 
				"Confirm restore", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// One higher than the latest event of any user ensures that all users will update their contact details from the database.
				int intLastEvent = 1 + OLEDBAccess.GetSingleInt("SELECT MAX(LastUpdatedEvent) AS LastEvent FROM USERS");

				// Setting Created to one past every user's last event makes each restored contact
				// look newer than any user has processed, so all users pull it again. An empty
				// Users table gives a MAX of null, which GetSingleInt reads as 0.
				int intRows = OLEDBAccess.ExecuteQuery("UPDATE Contacts SET Deleted = 0, Created = " + 
					intLastEvent.ToString() + " WHERE Deleted > 0");

				MessageBox.Show("Operation successful - " + intRows.ToString() + " deleted contact(s) restored.");
			}
		}

		/// <summary>
		/// Any row with Deleted above zero is removed for good, so the restore button can no longer
		/// bring it back.
		/// </summary>
		private void btnRemoveDeleted_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("Are you sure you want to permanently delete all contacts marked as deleted in the database?" +
				"\n\nNB: You should ensure that all users have synchronised Outlook Share after the last contact was deleted.", 
				"Confirm permanent delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// ExecuteQuery returns the number of affected rows, which the message below
				// reports.
				int intRows = OLEDBAccess.ExecuteQuery("DELETE FROM Contacts WHERE Deleted > 0");

				MessageBox.Show("Operation successful - " + intRows.ToString() + " contact(s) deleted.");
			}
		}

		/// <summary>
		/// Closing happens through the button's DialogResult of OK, and the Closed handler then
		/// saves the settings.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
		}

		private void btnClearDBLock_Click(object sender, System.EventArgs e)
		{
			// Overwrites LockUser with -1 at once, with no confirmation and no check of who holds
			// the lock.
			OLEDBAccess.ExecuteQuery("UPDATE Data SET DataValue = '-1' WHERE DataName = 'LockUser'");
			
			MessageBox.Show("Database lock has been cleared.");
		}

	}
}
