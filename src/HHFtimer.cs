/*
 * Counts the shared pubvar.timeRemaining down each frame to zero, reports expiry, and formats
 * seconds as mm:ss (75.9 gives "01:15").
 */
using UnityEngine;

public class HHFtimer : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
		if (pubvar.timeRemaining>0)
			pubvar.timeRemaining -= Time.deltaTime;
	}

	public bool TestXOver () {
		if (pubvar.timeRemaining<=0) {
			return true;
		} else {
			return false;
		}
	}

	public string timeStr(float timenum) {
		int xm = (int)(timenum/60);
		int xs = (int)(timenum%60);
		return xm.ToString("00") + ":" + xs.ToString("00");
	}
}
