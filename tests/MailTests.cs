/*
 * Checks the cabin's mail: the owl's arrival on a fresh save, reading letters with buttons and
 * Escape, and paging by swipes on a touch platform. Each test starts a HomeRun, seeding MailRead
 * where needed, and reads text meshes and prefs after waits.
 */
using UnityEngine;
using Xunit;

public class MailTests
{
	/// <summary>
	/// Visibility is judged by the renderer being enabled, not by the object existing.
	/// </summary>
	static Renderer Shown(string name) { return GameObject.Find(name).GetComponent<Renderer>(); }

	/// <summary>
	/// One second in, the mail is flagged but hidden; by 4.6 s the button and glow show and the owl
	/// has moved.
	/// </summary>
	[Fact]
	public void NewMailArrivesWithDoorbellBurstThenGlows()
	{
		using HomeRun run = new HomeRun().Start("HomeBase");
		run.Do("wait 1");
		Assert.True(MailManager.Instance.HasNewMail);
		Assert.False(Shown("OpenMail").enabled);
		Vector3 owl = GameObject.Find("Owl").transform.position;

		run.Do("wait 3.6");
		Assert.True(Shown("OpenMail").enabled);
		Assert.True(Shown("MailGlow").enabled);
		Assert.NotEqual(owl, GameObject.Find("Owl").transform.position);
	}

	/// <summary>
	/// MailRead goes from 7 to 8 on opening letter 9. It is 10 after letters 10, 11 and back to 10,
	/// so stepping back does not lower it.
	/// </summary>
	[Fact]
	public void OpenMailShowsNewestUnreadLetterAndButtonsTurnAndClose()
	{
		using HomeRun run = new HomeRun("W3L9", 1000, "int\tMailRead\t7\n").Start("HomeBase");
		run.Do("wait 0.5", "press OpenMail", "wait 1");
		Assert.Equal("JACK", HomeRun.Text("To"));
		Assert.Equal("IT IS COLD UP ON THE PEAK. I KNITTED YOU\nA SCARF. THERE IS ONE FOR THE WOLF TOO,\nIF HE IS FRIENDLY.\n", HomeRun.Text("Body"));
		Assert.Equal("- JILL", HomeRun.Text("Signed"));
		Assert.Equal("LETTER 9 OF 11", HomeRun.Text("PageInfo"));
		Assert.Equal(8, PlayerPrefs.GetInt("MailRead"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressLettersJill"));

		run.Do("press NextLetter", "wait 1", "press NextLetter", "wait 1");
		Assert.Equal("LETTER 11 OF 11", HomeRun.Text("PageInfo"));
		Assert.Null(GameObject.Find("NextLetter"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressLettersRanger"));
		run.Do("press PreviousLetter", "wait 1");
		Assert.Equal("- BUCK", HomeRun.Text("Signed"));
		Assert.Equal(10, PlayerPrefs.GetInt("MailRead"));

		run.Do("press CloseMail", "wait 1.5");
		Assert.False(MailManager.Instance.IsOpen);
		run.Do("press OpenMail", "wait 1", "key Escape", "wait 1.5");
		Assert.False(MailManager.Instance.IsOpen);
		Assert.Equal(1, tk2dButton.currentMenuIndex);
	}

	[Fact]
	public void SwipesTurnPagesAndCloseOnATouchDevice()
	{
		using HomeRun run = new HomeRun("W3L9", 1000, "int\tMailRead\t7\n").Start("HomeBase", "Android");
		run.Do("wait 0.5");
		run.Tap("OpenMail");
		// A right-to-left swipe goes forward a letter, left-to-right goes back, and a downward
		// swipe closes the mail.
		run.Do("wait 1", "swipe 900 400 500 400", "wait 1");
		Assert.Equal("LETTER 10 OF 11", HomeRun.Text("PageInfo"));
		run.Do("swipe 500 400 900 400", "wait 1");
		Assert.Equal("LETTER 9 OF 11", HomeRun.Text("PageInfo"));
		run.Do("swipe 640 600 640 200", "wait 1.5");
		Assert.False(MailManager.Instance.IsOpen);
	}
}
