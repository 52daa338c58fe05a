using UnityEngine;
using System.Collections;

/// <summary>
/// Fetches the player's last scores from the game server into pubvar.LastScrt1..6 and LastScrSpt.
/// LastScrt1 is -2 when the request fails and -1 when the server has no scores for the e-mail.
/// </summary>
public class FinalScoreCode : MonoBehaviour {

	public IEnumerator getLastScore() {
		WWWForm form = new WWWForm();
		form.AddField("email", pubvar.stringOfEmail);
		WWW www = new WWW(pubvar.getLastScoreURL, form);
		yield return www;

		if (www.error != null) {
			pubvar.LastScrt1 = -2;
		} else if (www.text.StartsWith("-")) {
			pubvar.LastScrt1 = -1;
		} else {
			// The reply is s1,s2,s3,s4,s5,s6,spent
			string[] s = www.text.Trim().Split(',');
			pubvar.LastScrt1 = int.Parse(s[0]);
			pubvar.LastScrt2 = int.Parse(s[1]);
			pubvar.LastScrt3 = int.Parse(s[2]);
			pubvar.LastScrt4 = int.Parse(s[3]);
			pubvar.LastScrt5 = int.Parse(s[4]);
			pubvar.LastScrt6 = int.Parse(s[5]);
			pubvar.LastScrSpt = s[6];
		}
	}
}
