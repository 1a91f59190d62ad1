using UnityEngine;
using UnityEngine.UI;

public class changeTxt : MonoBehaviour {

	public int targetNum;
	private float end_second = 1f;

	private int shownNum;

	// Update is called once per frame
	void Update () {
		if(shownNum != targetNum){
			// Step scales so the count takes about end_second seconds, minimum 1 per frame; it stops on targetNum.
			int changeNum = Mathf.Max(1, Mathf.FloorToInt(targetNum / end_second * Time.deltaTime));
			shownNum = Mathf.Min(shownNum + changeNum, targetNum);
			GetComponent<Text> ().text = shownNum.ToString();
		}
	}
}
