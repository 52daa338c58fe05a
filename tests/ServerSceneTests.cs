/*
 * Each test gets a fresh scores file holding one e-mail's line and a fresh listener, since xUnit
 * builds a new instance for every test, and Dispose closes the listener and deletes the file. The
 * server writes each request on a known path to the log, so tests can check what reached it and
 * what did not. Screens come from PKSceneTests.Play, one a command after the start screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>The registration, terms and retest screens, with the server stand-in on pubvar's address.</summary>
public class ServerSceneTests : IDisposable {

	StringWriter log = new StringWriter();
	string scores = Path.GetTempFileName();
	HttpListener server;

	public ServerSceneTests() {
		// The retest screen adds these six scores to a total of 21 and shows 12:34 as the time
		// spent.
		File.WriteAllText(scores, "ann@example.com,3,4,5,2,6,1,12:34\n");
		server = GameServer.Start(scores, log);
	}

	public void Dispose() {
		server.Close();
		File.Delete(scores);
	}

	static string[] Register(string id, string email, string password, string name, params string[] commands) {
		// The four type commands fill fields 1 to 4, so the screen after the first extra command
		// is s[5].
		return PKSceneTests.Play("RegScene", new[] { "type 1 " + id, "type 2 " + email, "type 3 " + password, "type 4 " + name }.Concat(commands).ToArray());
	}

	[Fact]
	public void RegistersThenRefusesTheSameEmail() {
		// s[5] and s[6] follow the two Register clicks, s[7] the chat link and s[8] Back.
		string[] s = Register("1234567890", "ann@example.com", "secret", "Ann", "click Register", "click Register", "click Chat with us", "click Back");
		Assert.Contains("label: Registered, thank you!", s[5]);
		Assert.Equal("ann@example.com", PlayerPrefs.GetString("PlayerEmail"));
		Assert.Contains("saveReg ann@example.com: permit_ID=1234567890, xname=Ann, swIDcode=000110000000000000000000000000", log.ToString());
		Assert.Contains("label: Registration refused: this e-mail is registered already", s[6]);
		// After the refusal fields 1 and 4 are empty while the e-mail stays, and the six-letter
		// password prints as six stars.
		Assert.Contains("field 1: \nfield 2: ann@example.com\npassword 3: ******\nfield 4: \n", s[7]);
		Assert.EndsWith("* open http://localhost:5080/chat", s[7]);
		Assert.Equal("* scene MainScene", s[8]);
	}

	[Fact]
	public void RegistrationShowsOnlyTheLastFailingCheck() {
		// Each Register follows one correction, so the odd screens s[5] to s[15] are the Register
		// screens.
		string[] s = Register("", "", "", "", "click Register", "type 3 pw", "click Register", "type 2 ann@example", "click Register",
			"type 2 ann@example.com", "click Register", "type 4 Ann", "click Register", "type 1 12345abcde", "click Register");
		Assert.Contains("label: Password must not be empty", s[5]);
		Assert.Contains("label: Please enter a valid e-mail and password", s[7]);
		Assert.Contains("label: Please enter a valid e-mail and password", s[9]);
		Assert.Contains("label: Name must not be empty", s[11]);
		Assert.Contains("label: ID must be a number of at least 10 digits", s[13]);
		// "12345abcde" has ten characters but not all digits, so the ID check still fails.
		Assert.Contains("label: ID must be a number of at least 10 digits", s[15]);
		// No failing form reaches the server, so its log stays empty.
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void WithTheServerStoppedTheScreensSaySo() {
		// With the listener closed the registration request fails; s[7] is the screen after
		// loading ReConfirm.
		server.Close();
		string[] s = Register("1234567890", "ann@example.com", "secret", "Ann", "click Register", "wait 0.1", "load ReConfirm");
		Assert.Contains("label: Cannot reach the server, please try again later", s[5]);
		Assert.Contains("label: Your last scores could not be fetched", s[7]);
	}

	[Fact]
	public void TermsContinueOnlyOnceAgreed() {
		pubvar.stringOfEmail = "ann@example.com";
		pubvar.xmode = 1;
		string[] s = PKSceneTests.Play("UserAgree", "click Continue", "toggle 1", "click Continue");
		Assert.Contains("label: Terms of use\nlabel: 1.\n", s[0]);
		// Continue is not drawn before the box is ticked, so the player reports the click as
		// hitting no button.
		Assert.Contains("* no such button: Continue", s[1]);
		Assert.Contains("toggle 1 on: I have read and agree to the terms\nbutton: Continue", s[2]);
		Assert.Equal("* scene selecttestScene", s[3]);
		Assert.Equal("setUserAgree ann@example.com", log.ToString().Trim());
		pubvar.xmode = 2;
		// xmode picks the scene after the terms: 1 leads to selecttestScene, 2 to ConfirmScene.
		Assert.Equal("* scene ConfirmScene", PKSceneTests.Play("UserAgree", "toggle 1", "click Continue")[2]);
		Assert.Equal("* scene MainScene", PKSceneTests.Play("UserAgree", "click Back")[1]);
	}

	[Fact]
	public void RetestShowsTheLastScoresAndRestartsOnlyWhenBothBoxesAreTicked() {
		pubvar.stringOfEmail = "ann@example.com";
		pubvar.anaFlag = true;
		pubvar.oxs[2, 6] = 1;
		string[] s = PKSceneTests.Play("ReConfirm", "toggle 1", "click Back", "toggle 2", "click Web report", "click Back");
		Assert.Contains("label: Part1=3, Part2=4, Part3=5, Part4=2, Part5=6, Part6=1, Total=21, Time spent=12:34\n", s[0]);
		// With only the first box ticked Back is not drawn, so the click finds no button.
		Assert.Contains("* no such button: Back", s[2]);
		Assert.Contains("button: Analysis\nbutton: Back\nbutton: Web report", s[3]);
		Assert.EndsWith("* open http://localhost:5080/", s[4]);
		Assert.Equal("* scene selecttestScene", s[5]);
		// Going back from the retest clears the oxs[2, 6] entry set above.
		Assert.Equal(0, pubvar.oxs[2, 6]);
		Assert.Equal("* scene anasel", PKSceneTests.Play("ReConfirm", "toggle 1", "toggle 2", "click Analysis")[3]);
		pubvar.stringOfEmail = "bob@example.org";
		// This e-mail has no line in the scores file, so the server answers -1.
		Assert.Contains("label: No earlier scores were found", PKSceneTests.Play("ReConfirm")[0]);
	}
}
