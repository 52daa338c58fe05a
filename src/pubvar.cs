using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared state. The values are statics, so they stay across scene loads; the scenes reach
/// the shared helpers through an instance.
/// </summary>
public class pubvar {

	public class xdic {
		public string[] chnword, engword, fn;
	}

	public class xpick {
		public int[] tx, pwid, myopt1num;
		public string[] myopt1;
	}

	// One entry a line, the line's number its index; "\n" in a line stands for a line break.
	public static string[] StrTable = System.Array.ConvertAll(((TextAsset)Resources.Load("StrTable")).text.Replace("\r", "").Split('\n'), s => s.Replace("\\n", "\n"));
	public static xdic mydic = LoadDic();

	public static int baseW = 1024, baseH = 768;
	public static int myScreenW = 1024;
	public static float deltaW;
	public static Vector2 scale = new Vector2(1, 1), pivotPoint;
	public static Color myBlue = new Color(0.1f, 0.3f, 0.8f);
	public static Color mycolor6 = new Color(0.1f, 0.5f, 0.1f);
	public static string myTitle = "English Vocabulary";

	public static bool MyMsgBox;
	public static string myMsg = string.Empty;

	// The current test: the item shown, its answer, and every item given so far.
	public static string xtarget = string.Empty, xoopt1 = string.Empty;
	public static int xitem, mypicknum = 2000;
	public static int[] myoptions = new int[2];
	public static xpick mypick = new xpick { tx = new int[mypicknum + 1], pwid = new int[mypicknum + 1], myopt1num = new int[mypicknum + 1], myopt1 = new string[mypicknum + 1] };
	public static int[,] oxs = new int[3, 7];
	public static bool xEnd, anaFlag;
	public static float timeRemaining;
	public static int xmode;

	public static string atxt1 = string.Empty, atxt2 = string.Empty, stringOfEmail = string.Empty, stringOfPwd = string.Empty;
	public static int authBit = 5;
	public static string authCode = "1";

	public static int LastScrt1, LastScrt2, LastScrt3, LastScrt4, LastScrt5, LastScrt6;
	public static string LastScrSpt = string.Empty;

	public static string serverBaseAddr = "http://localhost:5080/";
	public static string saveRegURL = serverBaseAddr + "saveReg";
	public static string SetUserAgreeURL = serverBaseAddr + "setUserAgree";
	public static string getLastScoreURL = serverBaseAddr + "getLastScore";
	public static string ChatAddr = serverBaseAddr + "chat";

	static System.Random rnd = new System.Random();

	// Each line of the word list: Chinese word, English word, the clip's file name under Resources/voices.
	static xdic LoadDic() {
		string[] lines = ((TextAsset)Resources.Load("mydic")).text.Trim().Split('\n');
		xdic dic = new xdic { chnword = new string[lines.Length], engword = new string[lines.Length], fn = new string[lines.Length] };
		for (int i = 0; i < lines.Length; i++) {
			string[] w = lines[i].Trim().Split(',');
			dic.chnword[i] = w[0];
			dic.engword[i] = w[1];
			dic.fn[i] = w[2];
		}
		return dic;
	}

	// Scales the baseW x baseH layout to fit the screen; deltaW centres it across the width.
	public void AdjScale() {
		float s = System.Math.Min((float)Screen.width / baseW, (float)Screen.height / baseH);
		scale = new Vector2(s, s);
		pivotPoint = new Vector2(0, 0);
		deltaW = (Screen.width / s - baseW) / 2;
	}

	// Picks at random a word not yet asked in this test as the next item, xitem counting from 1. False
	// when every word has been asked or mypicknum items were given.
	public bool GenItems(bool xnew, int test) {
		if (xitem >= mypicknum)
			return false;
		List<int> words = new List<int>();
		for (int w = 0; w < mydic.chnword.Length; w++)
			words.Add(w);
		for (int i = 1; i <= xitem; i++)
			if (mypick.tx[i] == test)
				words.Remove(mypick.pwid[i]);
		if (words.Count == 0)
			return false;
		myoptions[0] = words[rnd.Next(words.Count)];
		myoptions[1] = myoptions[0];
		xitem++;
		return true;
	}

	public void myDrawWin() {
		if (!MyMsgBox)
			return;
		GUI.Label(new Rect(deltaW + 262, 250, 500, 150), myMsg);
		if (GUI.Button(new Rect(deltaW + 462, 400, 100, 40), "OK"))
			myCloseWin();
	}

	public void myCloseWin() {
		MyMsgBox = false;
	}

	// There is one message window, drawn in one place.
	public void ResetAllmyWin(int n) {
		MyMsgBox = true;
	}

	public static void LowTitle2(GUIStyle style) {
		GUI.Label(new Rect(deltaW, baseH - 40, baseW, 40), myTitle, style);
	}
}
