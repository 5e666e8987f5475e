/*
 * Drives the Administer dialog through its buttons and checks the rows it leaves in the Users,
 * Contacts and Data tables. Each test seeds a fresh database, then Run shows the dialog modally,
 * runs one action inside its Shown event and closes it with Close. A timer answers every other
 * open form with a fixed answer. The helpers Data and Contacts flatten whole tables into one
 * string so each test needs just one assertion.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using CWOutlookShare;
using Xunit;

public class AdministerTests
{
	// Each test starts from a fresh database made from the program's own schema.
	public AdministerTests()
	{
		// File.Delete does nothing when the file is absent, so the first test also gets past this
		// line.
		File.Delete("Tests.db");
		OLEDBAccess.ExecuteQuery(File.ReadAllText("CWOutlookShare.sql"));
		OLEDBAccess.ExecuteQuery("INSERT INTO Users VALUES (1, 'Ann', 7), (2, 'Bob', 12)");
		// The columns read back by Contacts are ContactID, Created and Deleted; contact 1 has
		// Deleted 0 and the tests treat it as the one contact not deleted.
		OLEDBAccess.ExecuteQuery("INSERT INTO Contacts VALUES (1, 'Kept', 3, 0), (2, 'Gone', 4, 9), (3, 'Gone too', 5, 11)");
	}

	// Shows the dialog as the program does, runs the action once it is shown, then closes it with
	// the Close button, even when the action fails. Every message box is answered with the given answer.
	private static void Run(DialogResult answer, Action<Administer> action)
	{
		using(Administer dlg = new Administer())
		using(Timer timer = new Timer())
		{
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// The list is copied first because setting DialogResult closes a modal form, which
				// changes Application.OpenForms during the loop.
				foreach(Form form in new ArrayList(Application.OpenForms))
					if(form != dlg)
						form.DialogResult = answer;
			};
			timer.Start();
			Exception error = null;
			dlg.Shown += delegate
			{
				// The error is kept and rethrown after ShowDialog returns, so the Close click
				// still ends the modal loop.
				try { action(dlg); } catch(Exception ex) { error = ex; }
				Click(dlg, "btnClose");
			};
			dlg.ShowDialog();
			if(error != null)
				throw error;
		}
	}

	private static T Find<T>(Form dlg, string strName) where T : Control
	{
		// Searches child controls too; a wrong name makes the [0] index throw.
		return (T)dlg.Controls.Find(strName, true)[0];
	}

	private static void Click(Form dlg, string strButton)
	{
		Find<Button>(dlg, strButton).PerformClick();
	}

	private static string Data()
	{
		// Returns null when the table has no rows.
		return OLEDBAccess.GetSingleString("SELECT group_concat(DataName || '=' || DataValue, ' ') FROM Data");
	}

	private static string Contacts()
	{
		return OLEDBAccess.GetSingleString("SELECT group_concat(ContactID || ':' || Created || ':' || Deleted, ' ') FROM Contacts");
	}

	[Fact]
	public void OpeningShowsStoredOptions()
	{
		OLEDBAccess.ExecuteQuery("UPDATE Data SET DataValue = 'True'");
		bool blnAny = false, blnRemove = false;
		Run(DialogResult.OK, dlg =>
		{
			blnAny = Find<RadioButton>(dlg, "rbAnyDelete").Checked;
			blnRemove = Find<CheckBox>(dlg, "cbRemoveDeleted").Checked;
		});
		Assert.True(blnAny);
		Assert.True(blnRemove);
	}

	[Fact]
	public void ClosingSavesOptions()
	{
		Run(DialogResult.OK, dlg =>
		{
			Find<RadioButton>(dlg, "rbAnyDelete").Checked = true;
			Find<CheckBox>(dlg, "cbRemoveDeleted").Checked = true;
		});
		Assert.Equal("AnyDelete=True RemoveDeleted=True LockUser=-1", Data());
	}

	[Fact]
	public void RestoreUndeletesPastEveryUsersLastEvent()
	{
		Run(DialogResult.Yes, dlg => Click(dlg, "btnRestoreDeleted"));
		// The users' highest value is 12, so the two restored contacts get Created 13 and Deleted
		// 0.
		Assert.Equal("1:3:0 2:13:0 3:13:0", Contacts());
	}

	[Fact]
	public void RemoveDeletesOnlyDeletedContacts()
	{
		Run(DialogResult.Yes, dlg => Click(dlg, "btnRemoveDeleted"));
		// Only contact 1, with Deleted 0, is kept.
		Assert.Equal("1:3:0", Contacts());
	}

	[Fact]
	public void ClearDatabaseLockUnlocks()
	{
		OLEDBAccess.ExecuteQuery("UPDATE Data SET DataValue = '2' WHERE DataName = 'LockUser'");
		Run(DialogResult.OK, dlg => Click(dlg, "btnClearDBLock"));
		// The seeded LockUser of 2 reads back as -1, and both options keep the schema's False.
		Assert.Equal("AnyDelete=False RemoveDeleted=False LockUser=-1", Data());
	}

	[Fact]
	public void AnsweringNoChangesNothing()
	{
		Run(DialogResult.No, dlg =>
		{
			Click(dlg, "btnRestoreDeleted");
			Click(dlg, "btnRemoveDeleted");
		});
		Assert.Equal("1:3:0 2:4:9 3:5:11", Contacts());
	}

	[Fact]
	public void RestoreWithNoUsersCreatesAtOne()
	{
		OLEDBAccess.ExecuteQuery("DELETE FROM Users");
		Run(DialogResult.Yes, dlg => Click(dlg, "btnRestoreDeleted"));
		// With no users, the restored contacts get Created 1.
		Assert.Equal("1:3:0 2:1:0 3:1:0", Contacts());
	}

	[Fact]
	public void MissingOptionRowReadsAsFalse()
	{
		OLEDBAccess.ExecuteQuery("DELETE FROM Data WHERE DataName = 'AnyDelete'");
		bool blnAny = true;
		Run(DialogResult.OK, dlg => blnAny = Find<RadioButton>(dlg, "rbAnyDelete").Checked);
		Assert.False(blnAny);
	}
}
