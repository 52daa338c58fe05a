/*
 * Shows the player's last scores and asks for two confirmations before a new test can start. Start
 * runs FinalScoreCode.getLastScore as a coroutine. OnGUI rebuilds the summary every frame from the
 * shared pubvar.LastScrt fields, so it follows any change to them. Once both toggles are ticked, a
 * restart button clears every score slot and returns to test selection, and an extra button
 * appears when pubvar.anaFlag is set.
 */
using UnityEngine;

public class ReConfirm : MonoBehaviour {

	public GUISkin testGUIskin;
	public Texture2D specIcon;
	public Texture2D p2Texture;

	private pubvar myPubvar= new pubvar();
	private FinalScoreCode myFinalScore= new FinalScoreCode();
	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiSty2 = new GUIStyle();
	private GUIStyle guiSty3 = new GUIStyle();
	/// <summary>
	/// Rebuilt every frame from the pubvar.LastScrt values.
	/// </summary>
	private string LastScoreStr;

	/// <summary>
	/// States of the two confirmation toggles; both must be true before the continue buttons are
	/// shown.
	/// </summary>
	private bool mychkbox, mychkbox2;

	void Start () {
		pubvar.myScreenW = Screen.width;
		myPubvar.AdjScale();

		mychkbox=false;
		mychkbox2=false;

		StartCoroutine(myFinalScore.getLastScore());

	}

	void OnApplicationQuit() {
		Application.CancelQuit();
	}

	void Update () {
		
	}

	void Awake () {}
	
	void OnGUI () {
		
		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;	
		GUI.DrawTexture(new Rect(pubvar.deltaW, 0, pubvar.baseW, pubvar.baseH), p2Texture);
		GUI.DrawTexture(new Rect(pubvar.deltaW+910, 70, 60, 60), specIcon);

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 28;
		guiStyle.wordWrap = false;
		guiStyle.normal.textColor = pubvar.myBlue;
		GUI.Label(new Rect(pubvar.deltaW+250, 55, 600, 40), pubvar.myTitle + pubvar.StrTable[57], guiStyle);
		guiStyle.alignment = TextAnchor.MiddleLeft;
		guiStyle.fontSize = 30;
		guiSty2.fontSize = 20;
		guiSty2.normal.textColor = Color.red;

		GUI.Label(new Rect(pubvar.deltaW+400, 105, 1200-650, 40), pubvar.StrTable[178], guiStyle);

		GUI.Label(new Rect(pubvar.deltaW+40, 155, 550, 40), "1:" + pubvar.StrTable[179], guiStyle);
		// LastScrt1 also acts as a flag: the values -2 and -1 select fixed messages instead of
		// scores.
		if (pubvar.LastScrt1 == -2) {
			LastScoreStr = pubvar.StrTable[15];
		} else if (pubvar.LastScrt1 == -1) {
			LastScoreStr = pubvar.StrTable[186];
		} else {
			// Otherwise lists the six parts and their total (3,4,5,2,1,0 gives 15), then
			// LastScrSpt, with line breaks in StrTable[64] turned into spaces so the text stays on
			// one line.
			LastScoreStr = pubvar.StrTable[121] + "1=" + pubvar.LastScrt1 + ", ";
			LastScoreStr = LastScoreStr + pubvar.StrTable[121] + "2=" + pubvar.LastScrt2 + ", ";
			LastScoreStr = LastScoreStr + pubvar.StrTable[121] + "3=" + pubvar.LastScrt3 + ", ";
			LastScoreStr = LastScoreStr + pubvar.StrTable[121] + "4=" + pubvar.LastScrt4 + ", ";
			LastScoreStr = LastScoreStr + pubvar.StrTable[121] + "5=" + pubvar.LastScrt5 + ", ";
			LastScoreStr = LastScoreStr + pubvar.StrTable[121] + "6=" + pubvar.LastScrt6;
			LastScoreStr = LastScoreStr + pubvar.StrTable[63] + (pubvar.LastScrt1+pubvar.LastScrt2+pubvar.LastScrt3+pubvar.LastScrt4+pubvar.LastScrt5+pubvar.LastScrt6) + ", ";
			LastScoreStr = LastScoreStr + pubvar.StrTable[64].Replace("\n", " ") + pubvar.LastScrSpt;
		}
		GUI.Label(new Rect(pubvar.deltaW+40, 215, 550, 40), LastScoreStr, guiStyle);

		GUI.Label(new Rect(pubvar.deltaW+40, 290, 550, 40), pubvar.StrTable[180], guiSty2);
		// GUI.Toggle returns the new state each frame, so it must be assigned back for the tick to
		// stay.
		mychkbox = GUI.Toggle (new Rect(pubvar.deltaW+40, 320, 40, 40), mychkbox , pubvar.StrTable[181],testGUIskin.customStyles[0]); 
		GUI.Label(new Rect(pubvar.deltaW+40, 380, 550, 40), "2:" + pubvar.StrTable[182], guiStyle);

		GUI.Label(new Rect(pubvar.deltaW+40, 440, 550, 40), pubvar.StrTable[183], guiSty2);
		mychkbox2 = GUI.Toggle (new Rect(pubvar.deltaW+40, 520, 40, 40), mychkbox2 , pubvar.StrTable[184],testGUIskin.customStyles[0]);

		guiSty3 = GUI.skin.button;
		guiSty3.fontSize = 32;

		if (mychkbox && mychkbox2) {
			//Direct to the next session if this user want to give up testing more...!
			if (pubvar.anaFlag)	 
				if (GUI.Button(new Rect(pubvar.deltaW+280, 625, 200, 50), pubvar.StrTable[66], guiSty3)) 
					Application.LoadLevel("anasel");
			if (GUI.Button(new Rect(pubvar.deltaW+40, 625, 200, 50), pubvar.StrTable[0], guiSty3)) {
				// Clears all three rows for indices 0 through 6 inclusive, seven columns in all,
				// so every test starts from zero.
				for(int i=0; i <= 6; i++) {
					pubvar.oxs[0,i]=0;
					pubvar.oxs[1,i]=0;
					pubvar.oxs[2,i]=0;
				}
				Application.LoadLevel("selecttestScene");
			}

		}

		//Go the web report
		if (GUI.Button(new Rect(pubvar.deltaW+520, 625, 400, 50), pubvar.StrTable[185], guiSty3)) {
			// Opens pubvar.serverBaseAddr in the system browser; this button is shown whatever the
			// toggles say.
			Application.OpenURL(pubvar.serverBaseAddr);
		}

		pubvar.LowTitle2(guiStyle);

	}
}
