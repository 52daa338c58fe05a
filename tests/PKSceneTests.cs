/*
 * Drives the vocabulary test scene, its timer, the shared message window and pubvar's item picker
 * through Player, and checks the printed screens. Each test passes a space-separated script list
 * and a list of commands to Play, which returns one screen for the start and one for each command,
 * so s[k] is the screen after the k-th command. The tests read and set pubvar's statics directly,
 * and those values carry over from one test into the next.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The scenes share pubvar's statics and the engine's, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PKSceneTests {

	/// <summary>Plays the scene through the player; one printed screen a command, the start's first.</summary>
	public static string[] Play(string scripts, params string[] commands) {
		StringWriter output = new StringWriter();
		Player.Play(scripts.Split(' '), new StringReader(string.Join("\n", commands)), output);
		// Show ends every screen with an empty line, so splitting on a blank line yields one entry
		// a printed screen; a quit that is not cancelled returns before printing and adds none.
		return output.ToString().Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
	}

	static string Word(string screen) {
		// The fourth line of a screen holds the word asked; callers strip its "label: " prefix
		// with Substring(7), seven being that prefix's length.
		return screen.Split('\n')[3];
	}

	[Fact]
	public void ShowsAWordPlaysItAndCountsDown() {
		// The waits add up to 2, 7.5, 17.5, 18 and 19 seconds of play, and s[1] to s[5] are the
		// screens at those times.
		string[] s = Play("PKSceneCode HHFtimer", "wait 2", "wait 5.5", "wait 10", "wait 0.5", "wait 1");
		int w = Array.IndexOf(pubvar.mydic.chnword, Word(s[0]).Substring(7));
		Assert.True(w >= 0);
		Assert.Contains("label: [Letters: " + pubvar.mydic.engword[w].Length + "]", s[0]);
		foreach (string b in new[] { "O mark", "X mark", "Skip", "Leave" })
			Assert.Contains("button: " + b + "\n", s[0]);
		Assert.Contains("label: Item 1 | Streak: 0 in a row", s[0]);
		Assert.Contains("* sound " + pubvar.mydic.fn[w], s[0]);
		Assert.Contains("* sound " + pubvar.mydic.fn[w], s[1]);
		Assert.Contains("* sound plsAnswer\n* sound countdownclock", s[2]);
		Assert.Contains("label: Time left: 00:10", s[2]);
		Assert.Contains("label: Time left: 00:00", s[3]);
		Assert.Contains("label: Time is up!", s[4]);
		Assert.Contains("* sound StopAnswering", s[5]);
	}

	[Fact]
	public void AnswersSkipReplayAndLeave() {
		// s[3] is after Skip, s[4] after F10 and s[5] after btnTexture, and the last two each
		// replay the third word's clip.
		string[] s = Play("PKSceneCode HHFtimer", "click O mark", "click X mark", "click Skip", "key F10", "click btnTexture", "click Leave");
		Assert.Contains("label: Item 2 | Streak: 1 in a row", s[1]);
		Assert.NotEqual(Word(s[0]), Word(s[1]));
		Assert.Contains("label: Item 3 | Streak: 0 in a row", s[2]);
		Assert.DoesNotContain(Word(s[2]), new[] { Word(s[0]), Word(s[1]) });
		int w = Array.IndexOf(pubvar.mydic.chnword, Word(s[2]).Substring(7));
		// After Skip the word line shows the English word where the Chinese word stood.
		Assert.Equal("label: " + pubvar.mydic.engword[w], Word(s[3]));
		Assert.Contains("label: The answer is shown above", s[3]);
		Assert.Contains("* sound " + pubvar.mydic.fn[w], s[4]);
		Assert.Contains("* sound " + pubvar.mydic.fn[w], s[5]);
		Assert.Equal("* scene selecttestScene", s[6].Trim());
		// An answer restarts the wait: plsAnswer is absent 4.5 seconds after the click and present
		// after 5.5.
		s = Play("PKSceneCode HHFtimer", "wait 3", "click O mark", "wait 4.5", "wait 1");
		Assert.DoesNotContain("* sound plsAnswer", s[3]);
		Assert.Contains("* sound plsAnswer", s[4]);
	}

	[Fact]
	public void AfterTheLastWordTheButtonsOnlyClearAndResetTheTimer() {
		int n = pubvar.mydic.chnword.Length;
		// With n words, n-1 right answers are followed by Skip, O mark and X mark, so s[n] is
		// after Skip, s[n+1] after the last O mark and s[n+2] after X mark.
		string[] s = Play("PKSceneCode HHFtimer", Enumerable.Repeat("click O mark", n - 1).Concat(new[] { "click Skip", "click O mark", "click X mark" }).ToArray());
		Assert.Contains("label: Item " + n + " | Streak: " + (n - 1), s[n - 1]);
		// The start screen and the n-1 answers show n different words, so each word of the list is
		// asked once.
		Assert.Equal(n, s.Take(n).Select(Word).Distinct().Count());
		Assert.Contains("label: Item " + n + " | Streak: " + n + " in a row", s[n + 1]);
		Assert.DoesNotContain("The answer is shown above", s[n + 1]);
		Assert.DoesNotContain("* sound", s[n + 1]);
		Assert.Equal(Word(s[n]), Word(s[n + 1]));
		Assert.Contains("label: Item " + n + " | Streak: 0 in a row", s[n + 2]);
		Assert.InRange(pubvar.timeRemaining, 17.7f, 18f);
	}

	[Fact]
	public void MessageWindowClosesAndComesBack() {
		string[] s = Play("PKSceneCode HHFtimer", "click OK", "click Help", "click O mark", "click Help");
		// The start screen and each Help show the OK button, while clicking OK or answering takes
		// it away.
		Assert.Equal(new[] { true, false, true, false, true }, s.Select(x => x.Contains("button: OK\n")));
	}

	[Fact]
	public void QuitIsCancelledInEveryScene() {
		foreach (string scene in new[] { "PKSceneCode HHFtimer", "RegScene", "UserAgree", "ReConfirm" }) {
			string[] s = Play(scene, "quit", "wait 0.1");
			// A cancelled quit prints a screen and play goes on, so the three screens are the
			// start, the quit and the wait.
			Assert.EndsWith("* quit cancelled", s[1].Trim());
			Assert.Equal(3, s.Length);
		}
		Assert.Single(Play("HHFtimer", "quit", "wait 0.1"));
	}

	[Fact]
	public void TimerFormatsAndEnds() {
		HHFtimer timer = new HHFtimer();
		// 75.4 seconds is 1 minute and 15.4 seconds, printed as "01:15" with the fraction dropped.
		Assert.Equal("01:15", timer.timeStr(75.4f));
		pubvar.timeRemaining = 0.05f;
		Assert.False(timer.TestXOver());
		pubvar.timeRemaining = 0;
		Assert.True(timer.TestXOver());
	}

	[Fact]
	public void GenItemsSkipsWordsAskedInTheSameTestAndStops() {
		pubvar p = new pubvar();
		int n = pubvar.mydic.chnword.Length;
		// Items 1 to n-1 of test 2 take word ids 1 to n-1, leaving word 0 as the only one not yet
		// asked.
		for (int i = 1; i < n; i++) {
			pubvar.mypick.tx[i] = 2;
			pubvar.mypick.pwid[i] = i;
		}
		pubvar.xitem = n - 1;
		Assert.True(p.GenItems(true, 2));
		Assert.Equal(new[] { 0, 0 }, pubvar.myoptions);
		Assert.Equal(n, pubvar.xitem);
		// Recording word 0 as item n leaves test 2 with no words, so GenItems fails and xitem
		// stays n.
		pubvar.mypick.tx[n] = 2;
		pubvar.mypick.pwid[n] = 0;
		Assert.False(p.GenItems(true, 2));
		Assert.Equal(n, pubvar.xitem);
		// Test 1 has none of these items, so words remain and xitem rises to n+1.
		Assert.True(p.GenItems(true, 1));
		// At the cap GenItems fails before it looks at any word.
		pubvar.xitem = pubvar.mypicknum;
		Assert.False(p.GenItems(true, 1));
		Assert.Equal(pubvar.mypicknum, pubvar.xitem);
	}
}
