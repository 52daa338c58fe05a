/*
 * Agreement screen that shows three numbered terms and a tick box. Only once the box is ticked
 * does it offer a button that posts pubvar.stringOfEmail to pubvar.SetUserAgreeURL and moves on:
 * to ConfirmScene when pubvar.xmode is 2, otherwise to selecttestScene. The other button returns
 * to MainScene without posting.
 */
using UnityEngine;
using System.Collections;

public class UserAgree : MonoBehaviour {
	
	public GUISkin testGUIskin;
	public Texture2D specIcon;
	public Texture2D p2Texture;

	private pubvar myPubvar= new pubvar();
	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiSty2 = new GUIStyle();
	private GUIStyle guiSty3 = new GUIStyle();

	private bool mychkbox;

	void Start () {
		pubvar.myScreenW = Screen.width;
		myPubvar.AdjScale();
		
		mychkbox=false;
		guiStyle.wordWrap = false;
		guiStyle.normal.textColor = pubvar.myBlue;
		guiSty2.fontSize = 20;
		guiSty2.wordWrap = true;
		guiSty2.normal.textColor = pubvar.myBlue;
		guiSty3.fontSize = 32;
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
		// From here guiSty3 refers to the skin's own button style, not to the object set up in
		// Start.
		guiSty3 = GUI.skin.button;
		GUI.DrawTexture(new Rect(pubvar.deltaW, 0, pubvar.baseW, pubvar.baseH), p2Texture);
		GUI.DrawTexture(new Rect(pubvar.deltaW+910, 70, 60, 60), specIcon);

		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.fontSize = 28;
		GUI.Label(new Rect(pubvar.deltaW+250, 55, 600, 40), pubvar.myTitle + pubvar.StrTable[57], guiStyle);

		guiStyle.alignment = TextAnchor.MiddleLeft;
		guiStyle.fontSize = 30;
		GUI.Label(new Rect(pubvar.deltaW+430, 105, 550, 40), pubvar.StrTable[187], guiStyle);

		// Each number label sits in a narrow column beside its wrapped term text.
		GUI.Label(new Rect(pubvar.deltaW+40, 160, 40, 30), pubvar.StrTable[189], guiSty2);
		GUI.Label(new Rect(pubvar.deltaW+80, 160, 900, 80), pubvar.StrTable[192], guiSty2);
		GUI.Label(new Rect(pubvar.deltaW+40, 250, 40, 30), pubvar.StrTable[190], guiSty2);
		GUI.Label(new Rect(pubvar.deltaW+80, 250, 900, 100), pubvar.StrTable[193], guiSty2);
		GUI.Label(new Rect(pubvar.deltaW+40, 380, 40, 30), pubvar.StrTable[191], guiSty2);
		GUI.Label(new Rect(pubvar.deltaW+80, 380, 900, 100), pubvar.StrTable[194], guiSty2);
		
		// The toggle's return value is stored back each frame so the tick persists.
		mychkbox = GUI.Toggle (new Rect(pubvar.deltaW+80, 530, 40, 40), mychkbox , pubvar.StrTable[188],testGUIskin.customStyles[0]); 

		//Control button....
		if(mychkbox) {
			if (GUI.Button(new Rect(pubvar.deltaW+208, 625, 200, 50), pubvar.StrTable[32], guiSty3)) {
				// StartCoroutine runs up to the first yield at once, so the POST is issued before
				// the scene change, but the reply is not waited for.
				StartCoroutine(SetUserAgreeSub());	//Save to logged in list
				if (pubvar.xmode==2)
					Application.LoadLevel("ConfirmScene");
				else
					Application.LoadLevel("selecttestScene");
			}
		}
		
		if (GUI.Button(new Rect(pubvar.deltaW+616, 625, 200, 50), pubvar.StrTable[0], guiSty3)) {
			//Back to main menu scene...
			Application.LoadLevel("MainScene");
		}
		
		pubvar.LowTitle2(guiStyle);
	}

	private IEnumerator SetUserAgreeSub() {
		//Save to logged in list
		WWWForm form = new WWWForm();

		form.AddField("email", pubvar.stringOfEmail);

		// Post the URL to the site and create a download object to get the result.
		WWW www = new WWW(pubvar.SetUserAgreeURL, form);
		yield return www; // Wait until the download is done

	}
}
