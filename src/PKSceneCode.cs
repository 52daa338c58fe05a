/*
 * Runs one test round in which each item's word is spoken and the player presses O or X, until no
 * item remains. Start zeroes the score slots for test testnum, asks pubvar.GenItems for an item
 * and starts the XPKtest coroutine. XPKtest fills pubvar.xtarget and xoopt1, records the item in
 * pubvar.mypick and plays the voice and prompt clips on a timed schedule. OnGUI draws from that
 * shared pubvar state every frame. The O and X buttons reset the 18-second timer and call
 * modifyoxs, which cancels the running schedule and either starts the next item or sets
 * pubvar.xEnd.
 */
using UnityEngine;
using System.Collections;

public class PKSceneCode : MonoBehaviour {
	
	public Texture2D specIcon;
	public Texture2D p2Texture;
	public Texture2D t1Icon;
	public GUISkin testGUIskin;
	public Texture2D btnTexture;	// Reverse speaker button image
	
	private pubvar myPubvar= new pubvar();
	private HHFtimer myTimer = new HHFtimer();
	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private int testnum = 1;	//PK test item = S#2
	private string leaveText, statusText;
	
	/// <summary>
	/// Count of consecutive O presses: O adds one, X resets it to zero, and the status line shows
	/// it.
	/// </summary>
	private int ContNum;
	
	void Start () {
		pubvar.myScreenW = Screen.width;
		myPubvar.AdjScale();

		// Restart the item counter and zero this test's three score slots before the first item is
		// generated.
		pubvar.xitem=0;
		pubvar.oxs[0,testnum] = 0;
		pubvar.oxs[1,testnum] = 0;
		pubvar.oxs[2,testnum] = 0;
		
		pubvar.xEnd=false;
		// If GenItems reports no item, XPKtest is not started and xtarget and xoopt1 keep whatever
		// they already hold.
		if (myPubvar.GenItems(true,testnum)) 
			StartCoroutine("XPKtest");

		// Each answer resets this to 18 as well; the countdown text only appears once it is 11 or
		// below.
		pubvar.timeRemaining=18;
		
		pubvar.mypicknum=2000;

		pubvar.MyMsgBox = true;
	}

	void OnApplicationQuit() {
		// CancelQuit refuses quit requests while this scene is loaded.
		Application.CancelQuit();
	}

	void Update () {
		// Shows the remaining time only in the last 11 seconds, e.g. 7.4 gives the StrTable[149]
		// text followed by "00:07".
		if (pubvar.timeRemaining>0 & pubvar.timeRemaining<=11) {
			statusText =  pubvar.StrTable[149] + myTimer.timeStr(pubvar.timeRemaining);
		}
		// Near zero the time-up text replaces the countdown; above 11 seconds statusText is left
		// as it was.
		if (pubvar.timeRemaining < 0.01) {
			statusText =  pubvar.StrTable[150];
		}
	}

	void Awake () {}
	
	void OnGUI(){

		// Scales all following GUI drawing by pubvar.scale around pubvar.pivotPoint, so the fixed
		// layout coordinates below fit the screen.
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;

		GUI.DrawTexture(new Rect(pubvar.deltaW, 0, pubvar.baseW, pubvar.baseH), p2Texture);
		GUI.DrawTexture(new Rect(pubvar.deltaW+910, 70, 60, 60), specIcon);

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 36;
		guiStyle.normal.textColor = pubvar.myBlue;
		GUI.Label(new Rect(pubvar.deltaW+240, 55, 550, 40), pubvar.myTitle + pubvar.StrTable[57], guiStyle);

		GUI.DrawTexture(new Rect(pubvar.deltaW+280, 105, 40,40), t1Icon);

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 64;
		// The header shows the answer's character count as a hint, e.g. a five-letter xoopt1 puts
		// 5 inside the brackets.
		GUI.Label(new Rect(pubvar.deltaW, 0, pubvar.baseW, 64), "[" + pubvar.StrTable[151] + pubvar.xoopt1.Length + "]", guiStyle);

		guiStyle.fontSize = 32;	
		// Replays the current item's voice clip; the F10 key below does the same.
		if (GUI.Button(new Rect(pubvar.deltaW+pubvar.baseW/2+5, 640, pubvar.baseW/2-5, 50), btnTexture)) {
			StartCoroutine(PlaySingleSound(0));
		}

		guiStyle.wordWrap = true;
		guiStyle.normal.textColor = Color.red;
		guiStyle.fontSize = 64;
		GUI.Label(new Rect(pubvar.deltaW, 64, pubvar.baseW, 380), pubvar.xtarget, guiStyle);
		guiStyle.wordWrap = false;
		
		if (GUI.Button(new Rect(pubvar.deltaW+pubvar.baseW-130, 5, 120,40), pubvar.StrTable[140])) {
			myPubvar.ResetAllmyWin(0);
		}
		
		guiStyle.fontSize = 48;
		guiStyle.normal.textColor = pubvar.mycolor6;
		GUI.Label(new Rect(pubvar.deltaW, 450, pubvar.baseW/2, 50), statusText, guiStyle);

		// GUIStyle is a class, so these settings change the skin's own text-field style rather
		// than a copy.
		guiStyle2 = GUI.skin.textField;
		guiStyle2.fontSize = 60;
		guiStyle2.alignment=TextAnchor.MiddleLeft;

		// Detect "F10" key pressed
		Event e = Event.current;
		if (e.type == EventType.KeyDown && e.keyCode == KeyCode.F10) { 
			StartCoroutine(PlaySingleSound(0));
		}

		guiStyle2 = GUI.skin.button;
		guiStyle2.fontSize = 32;
		guiStyle2.alignment = TextAnchor.MiddleCenter;

		// Once pubvar.xEnd is set, pressing O only changes the counters and the timer.
		if (GUI.Button (new Rect(pubvar.deltaW+pubvar.baseW/2+5, 510, pubvar.baseW/4-5, 50), "O" + pubvar.StrTable[54], guiStyle2)) {
			statusText = string.Empty;
			ContNum++;
			pubvar.timeRemaining=18;
			if (!pubvar.xEnd) 
				modifyoxs();
		}
		if (GUI.Button (new Rect(pubvar.deltaW+3*pubvar.baseW/4+5, 510, pubvar.baseW/4-5, 50), "X" + pubvar.StrTable[54], guiStyle2)) {
			statusText = string.Empty;
			ContNum=0;
			pubvar.timeRemaining=18;
			if (!pubvar.xEnd) 
				modifyoxs();
		}
		//Skip to Next word when there is no knowledge about the speaking.
		if (GUI.Button (new Rect(pubvar.deltaW+5, 510, pubvar.baseW/2-5, 50), pubvar.StrTable[144], guiStyle2)) {
			// Reveals the answer by drawing xoopt1 where the prompt word is shown; the item does
			// not advance and the timer is not reset.
			statusText =  pubvar.StrTable[145];
			//Show the specified word
			pubvar.xtarget = pubvar.xoopt1;
		}
		
		// Status line showing how many items have been given (pubvar.xitem) and the consecutive O
		// count.
		GUI.Label(new Rect(pubvar.deltaW+pubvar.baseW/2, 450, pubvar.baseW/2, 50), pubvar.StrTable[146] + pubvar.xitem + pubvar.StrTable[40] + pubvar.StrTable[147] + ContNum + pubvar.StrTable[148], guiStyle);

		if (!pubvar.xEnd) {
			// leaveText is assigned only while the test is running. After the end it keeps its last
			// value.
			leaveText = pubvar.StrTable[41];
		}
		
		myPubvar.myDrawWin ();

		// Returns to test selection at any time, whether or not the test has ended.
		if (GUI.Button (new Rect(pubvar.deltaW+5, 640, pubvar.baseW/2-5, 50), leaveText, guiStyle2)) {
			Application.LoadLevel("selecttestScene");
		}

		pubvar.LowTitle2(guiStyle);
	}

	private IEnumerator XPKtest() {
		//generate one test item
		pubvar.xtarget = pubvar.mydic.chnword[pubvar.myoptions[0]];
		// Both texts come from the same dictionary entry, myoptions[0], whose fn entry also names
		// the voice clip played below.
		pubvar.xoopt1 =  pubvar.mydic.engword[pubvar.myoptions[0]];

		// Log the item at index xitem in the pick record, storing myoptions[1] alongside it as
		// myopt1num.
		pubvar.mypick.tx[pubvar.xitem] = testnum;	//v2.0 Part#2
		pubvar.mypick.pwid[pubvar.xitem] = pubvar.myoptions[0];
		pubvar.mypick.myopt1num[pubvar.xitem] =  pubvar.myoptions[1];	//v3.0 retest
		pubvar.mypick.myopt1[pubvar.xitem] =  pubvar.xoopt1;	//v3.0
		
		myPubvar.myCloseWin();

		// Schedule: voice, 2 s, voice again, 3 s, answer prompt, 2 s, clock sound, 12 s, stop
		// prompt. Each sound runs as its own coroutine, so each wait counts from when its clip
		// starts.
		StartCoroutine(PlaySingleSound(0));
		yield return new WaitForSeconds(2);
		StartCoroutine(PlaySingleSound(0));
		yield return new WaitForSeconds(3);
	
		StartCoroutine(PlayOtherSound("plsAnswer"));
		statusText = pubvar.StrTable[149];
		yield return new WaitForSeconds(2);

		StartCoroutine(PlayOtherSound("countdownclock"));
		yield return new WaitForSeconds(12);

		StartCoroutine(PlayOtherSound("StopAnswering"));
		statusText = pubvar.StrTable[150];
	}
	
	private void modifyoxs () {
		// StopCoroutine with a name only stops coroutines that were started by name, which is why
		// XPKtest is always started with the string overload.
		StopCoroutine("XPKtest");
		if (myPubvar.GenItems(true,testnum)) 
			StartCoroutine("XPKtest");
		else 
			pubvar.xEnd	= true;
	}
	
	private IEnumerator PlaySingleSound(int optionIndex) {
		// A new AudioSource per call lets clips overlap without cutting each other off; it is
		// destroyed once the clip's length has elapsed.
		AudioSource yaudio = (AudioSource)gameObject.AddComponent("AudioSource");
		//set file url
		string soundFile = pubvar.mydic.fn[pubvar.myoptions[optionIndex]];
		yaudio.clip = (AudioClip)Resources.Load("voices/" + soundFile);
		yaudio.Play();	//Play the sound (whose url was set in the code)
		yield return new WaitForSeconds(yaudio.clip.length);
		Destroy(yaudio);
	}
	
	private IEnumerator PlayOtherSound(string clipName) {
		AudioSource yaudio = (AudioSource)gameObject.AddComponent("AudioSource");
		//set file url
		yaudio.clip = (AudioClip)Resources.Load(clipName);
		yaudio.Play();	//Play the sound (whose url was set in the code)
		yield return new WaitForSeconds(yaudio.clip.length);
		Destroy(yaudio);
	}

}
