/*
 * Registration form that binds atxt1, the email, the password and atxt2 to pubvar fields, checks
 * them and posts them to pubvar.saveRegURL as permit_ID, xemail, xpasswd and xname. The register
 * button runs every check in turn and each failure overwrites pubvar.myMsg, so only the last
 * failed check's message shows. The form is sent only if myMsg is still empty afterwards.
 * SaveRegToDB then reports progress and the server's answer through the same myMsg label. Two
 * other buttons clear atxt1 and atxt2 and then either open pubvar.ChatAddr or return to MainScene.
 */
using UnityEngine;
using System.Collections;

public class RegScene : MonoBehaviour {

	public GUISkin testGUIskin;
	public string stringOfKeyin;

	private pubvar myPubvar= new pubvar();
	private string swCode;
	private GUIStyle guiStyle = new GUIStyle();
	private GUIStyle guiStyle2 = new GUIStyle();
	private GUIStyle guiStyle3 = new GUIStyle();

	void Start () {
		myPubvar.AdjScale();
		// myMsg is shared: it starts with this message and is later reused for check and server
		// results.
		pubvar.myMsg=pubvar.StrTable[78];
	}

	void OnApplicationQuit() {
		Application.CancelQuit();
	}

	void Awake () {}
	
	void OnGUI (){

		GUIUtility.ScaleAroundPivot(pubvar.scale, pubvar.pivotPoint);
		GUI.skin = testGUIskin;
		
		guiStyle.fontSize = 36;	
		guiStyle.alignment=TextAnchor.MiddleCenter;
		GUI.Label(new Rect(pubvar.deltaW+5, 5, pubvar.myScreenW , 40), pubvar.StrTable[77], guiStyle);

		guiStyle.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect(pubvar.deltaW+5, 50, 120, 50), pubvar.StrTable[73], guiStyle);
		GUI.Label(new Rect(pubvar.deltaW+5, 105, 120, 50), pubvar.StrTable[74], guiStyle);
		GUI.Label(new Rect(pubvar.deltaW+5, 160, 120, 50), pubvar.StrTable[75], guiStyle);
		GUI.Label(new Rect(pubvar.deltaW+5, 215, 120, 50), pubvar.StrTable[76], guiStyle);

		guiStyle2 = GUI.skin.textField;
		guiStyle2.fontSize = 36;
		guiStyle2.alignment=TextAnchor.MiddleLeft;

		// Each field is bound straight to a static pubvar string, so its text survives scene loads
		// until a button clears it.
		pubvar.atxt1 = GUI.TextField(new Rect(pubvar.deltaW+125, 50, pubvar.myScreenW-(10+120), 50), pubvar.atxt1, guiStyle2);
		pubvar.stringOfEmail = GUI.TextField(new Rect(pubvar.deltaW+125, 105, pubvar.myScreenW-(10+120), 50), pubvar.stringOfEmail, guiStyle2);
		// Masks input with '*' and limits it to 40 characters.
		pubvar.stringOfPwd = GUI.PasswordField(new Rect(pubvar.deltaW+125, 160, pubvar.myScreenW-(10+120), 50), pubvar.stringOfPwd, "*"[0], 40, guiStyle2);
		pubvar.atxt2 = GUI.TextField(new Rect(pubvar.deltaW+125, 215, pubvar.myScreenW-(10+120), 50), pubvar.atxt2, guiStyle2);

		guiStyle.fontSize = 28;
		guiStyle.wordWrap = true;
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.normal.textColor = Color.red;
		GUI.Label(new Rect(pubvar.deltaW, 280, pubvar.myScreenW,120), pubvar.myMsg, guiStyle);
		guiStyle.normal.textColor = pubvar.mycolor6;

		//Control button...
		guiStyle3 = GUI.skin.button;
		guiStyle3.fontSize = 32;
		guiStyle3.alignment = TextAnchor.MiddleCenter;
		// Two thirds of the screen wide plus 5, centred by offsetting half the leftover width.
		if (GUI.Button(new Rect(pubvar.deltaW+(pubvar.myScreenW-(2*pubvar.myScreenW/3+5))/2, 515, pubvar.myScreenW/3*2+5, 120), pubvar.StrTable[85], guiStyle3)) {
			// clear text first...
			pubvar.atxt1=string.Empty;
			pubvar.atxt2=string.Empty;
			// Go to Chat...
			Application.OpenURL(pubvar.ChatAddr);
		}
		if (GUI.Button(new Rect(pubvar.deltaW+(pubvar.myScreenW-(2*pubvar.myScreenW/3+5))/2, 640, pubvar.myScreenW/3, 120), pubvar.StrTable[0], guiStyle3)) {
			// clear text first...
			pubvar.atxt1=string.Empty;
			pubvar.atxt2=string.Empty;
			// Go back to main screen...
			Application.LoadLevel("MainScene");
		}

		if (GUI.Button(new Rect(pubvar.deltaW+(pubvar.myScreenW-(2*pubvar.myScreenW/3+5))/2+(pubvar.myScreenW/3+5), 640, pubvar.myScreenW/3, 120), pubvar.StrTable[79], guiStyle3)) {
			// attempt to save login - pwd to DB first
			pubvar.myMsg=string.Empty;
			// Validate data first
			float aFloat;
			// atxt1 needs at least 10 characters and must parse as a float, so 1234567890 passes
			// but any letters fail.
			if( pubvar.atxt1.Length<10 || (!float.TryParse(pubvar.atxt1, out aFloat)) ) {
				pubvar.myMsg = pubvar.StrTable[73] + pubvar.StrTable[86];
			}
			if(pubvar.atxt2.Length==0) {
				pubvar.myMsg = pubvar.StrTable[76] + pubvar.StrTable[80];
			}
			// The email must contain '@' and '.' and no spaces, and the password must not be
			// empty; a failure here overrides the earlier messages.
			if ( (pubvar.stringOfEmail==string.Empty) || (pubvar.stringOfPwd==string.Empty) || (pubvar.stringOfEmail.Contains(" "))
			    || (!pubvar.stringOfEmail.Contains("@")) || (!pubvar.stringOfEmail.Contains(".")) ) {
				pubvar.myMsg=pubvar.StrTable[6];
			}
			// Checked last, so an empty password shows this message instead of the email one.
			if(pubvar.stringOfPwd.Length==0) {
				pubvar.myMsg = pubvar.StrTable[75] + pubvar.StrTable[80];
			}

			if(pubvar.myMsg==string.Empty) {
				// The email is saved locally before the request is sent, whatever the server
				// answers.
				PlayerPrefs.SetString("PlayerEmail", pubvar.stringOfEmail);	//store the email/Login accordingly...
				swCode = string.Empty;
				// Builds 30 characters of '0' with authCode[0] at positions authBit-1 and authBit,
				// counting from 1; authBit 5 marks positions 4 and 5, while authBit 1 marks only
				// position 1.
				for(int i=1; i<=30; i++) {
					if (i==pubvar.authBit || i==pubvar.authBit-1)
						swCode = swCode + pubvar.authCode[0];
					else
						swCode = swCode + "0";
				}
				StartCoroutine(SaveRegToDB());
			}
		}
	}

	//Saving the registration to the DB...
	private IEnumerator SaveRegToDB() {

		WWWForm form = new WWWForm();
		form.AddField("permit_ID", pubvar.atxt1);
		form.AddField("xname", pubvar.atxt2);
		form.AddField("xpasswd", pubvar.stringOfPwd);
		form.AddField("xemail", pubvar.stringOfEmail);
		form.AddField("swIDcode", swCode);
		
		// Post the URL to the site and create a download object to get the result.
		WWW www = new WWW(pubvar.saveRegURL, form);
		// Shown while the request is pending and replaced by the result once it completes.
		pubvar.myMsg=pubvar.StrTable[7];
		yield return www; // Wait until the download is done
		
		// A transport error shows StrTable[71]; otherwise a reply starting with '-' shows
		// StrTable[82] and any other reply shows StrTable[81].
		if(www.error != null) {
			pubvar.myMsg = pubvar.StrTable[71];
		} else {
			if(www.text[0]=='-') {
				pubvar.myMsg = pubvar.StrTable[82];
			} else {
				pubvar.myMsg = pubvar.StrTable[81];
			}
		}
	}
}
