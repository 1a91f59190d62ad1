/*
 * Talks to a scoreboard endpoint with form-encoded POSTs through WWW coroutines. On start two
 * requests run independently: one reads the top entry as JSON into the name, score and message
 * texts; the other sends the saved HighScore and shows the returned rank with an ordinal suffix.
 * ISetData uploads a fixed score, name and message and only logs the reply or keeps the error in
 * m_info. Failed start-up requests are only logged, leaving their texts as they were.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;

using SimpleJSON;

public class universe_high : MonoBehaviour {

	public GameObject UHscore;
	public GameObject UHbullhorn;
	public GameObject UHname;
	public GameObject UHmyOrder;



	public class UserData
	{
		public string speak;
		public string name;
		public int score;
	}


	static Dictionary<string,int> cg;
	string m_info = "nothing";
	string url = "http://www.scoreboard.example/Numberace/caller.php";
	// Use this for initialization
	void Start () {
		
		StartCoroutine(IGetData());
		StartCoroutine(IGetScoreOrder());

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public IEnumerator ISetData() {

		Dictionary<string, string> headers = new Dictionary<string, string> ();
		// Matches the key=value&key=value bodies built in each request.
		headers.Add ("Content-Type", "application/x-www-form-urlencoded");
		
		string data = "case=upload_score&score=32056&name=Player&speak=EASY!";
		byte[] bs = Encoding.UTF8.GetBytes(data);
		
		WWW www = new WWW(url,bs,headers);
		
		yield return www;
		
		if(www.error != null)
		{
			m_info = www.error;
			Debug.Log("error");
			yield return null;
		}
		else
		{
			Debug.Log(www.text);
		}
		
	}

	private IEnumerator IGetData(){
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Content-Type", "application/x-www-form-urlencoded");
		
		string data = "case=get_score"; 
		byte[] bs = Encoding.UTF8.GetBytes(data);
		
		WWW www = new WWW(url,bs,headers);
		
		yield return www;
		
		if(www.error != null)
		{
			Debug.LogError(www.error);
		}else{
			
			string result = www.text;
			// Expects an object whose "high" member holds name, score and speak.
			JSONNode highScore = JSON.Parse(result);
			
			UHname.GetComponent<Text>().text = highScore["high"]["name"];
			UHscore.GetComponent<Text>().text = highScore["high"]["score"];
			UHbullhorn.GetComponent<Text>().text = highScore["high"]["speak"];
		}
		

	}

	
	
	
	
	
	private IEnumerator IGetScoreOrder(){
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Content-Type", "application/x-www-form-urlencoded");
		
		// PlayerPrefs returns 0 when no HighScore is saved, so 0 is sent in that case.
		string data = "case=score_order&score="+PlayerPrefs.GetInt("HighScore"); 
		byte[] bs = Encoding.UTF8.GetBytes(data);
		
		WWW www = new WWW(url,bs,headers);
		
		yield return www;
		
		if(www.error != null)
		{
			Debug.LogError(www.error);
		}else{
			
			string result = www.text;

			// Only the exact replies "1", "2" and "3" get st, nd and rd; any other reply gets "
			// th", so "12" becomes "12 th".
			switch(result) {
			case "1":
				UHmyOrder.GetComponent<Text>().text = " 1 st";
				break;
				
			case "2":
				UHmyOrder.GetComponent<Text>().text = " 2 nd";
				break;
			case "3":
				UHmyOrder.GetComponent<Text>().text = " 3 rd";
				break;			
				
			default:
				UHmyOrder.GetComponent<Text>().text = result+" th";
				break;
			}
			
		}
		
	}


}
