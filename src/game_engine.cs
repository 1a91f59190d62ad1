/*
 * Runs one round of a number-tapping game for one or two players. Timed InvokeRepeating calls
 * spawn three kinds of bubble into each player's area: numbered bubbles in counting order, "wrong"
 * bubbles and rainbow bombs. startcount shortens the numbered-bubble interval in stages as the
 * round goes on. Each click or touch is raycast and sorted by the hit object's name and tag: the
 * next expected number scores, quick chains build combos, and a wrong bubble or too many live
 * bubbles knocks a player out. endGame clears the board and runs an ending coroutine; in
 * one-player mode that coroutine compares against the stored high score and posts it to a score
 * server. The shared state that ties these together is the spawn arrays with their counters, the
 * static is_run flag and the per-player die and pause flags.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine.UI;//need this tag!!
using System;
using System.Collections.Generic;
using System.Text;//for data-encoding

public class game_engine : MonoBehaviour {

	//單位時間為小數點以下
	//無法調整太久 會造成玩家死亡

	float combo_time=1.05f;

	int game_time=180;

	float start_time;
	/// <summary>
	/// Base spawn interval in seconds, multiplied by random factors. For example, one-player wrong
	/// bubbles use 0.8*3*Random(1.2,1.5), which is 2.88 to 3.6 seconds between spawns.
	/// </summary>
	float create_time=0.8f;

	/// <summary>
	/// Live-bubble count at which exam_ball_amount ends a one-player round.
	/// </summary>
	int max_ball=30;
	/// <summary>
	/// Per-side live-bubble limit in two-player mode; a side that reaches it is marked out.
	/// </summary>
	int max_ball_2player=25;

	/// <summary>
	/// Capacity of every spawn array. Numbered and wrong bubbles stop spawning once their counter
	/// reaches it.
	/// </summary>
	int max_comet_num=10000;
	/// <summary>
	/// Number of numbered bubbles spawned for p1, which is also the next free slot in comets. The
	/// bubble in slot k carries the number k+1.
	/// </summary>
	int goNum=0;//p1
	int goNum_p2=0;
	/// <summary>
	/// Next free slot in err_comets; wrong bubbles are stored in spawn order.
	/// </summary>
	int err_goNum=0;
	int err_goNum_p2=0;
	Vector3 target;
	bool clicking;
	int the_score=0;
	int the_score_p2=0;

	public GameObject[] GO_start=new GameObject[4];
	
	public GameObject GO_bomp;
	public GameObject comet;
	public GameObject GO_target_txt;
	public GameObject GO_target_txt_p2;
	public GameObject GO_score;
	public GameObject GO_score_p2;
	public GameObject GO_combo;
	public GameObject GO_combo_p2;
	public GameObject GO_destroy_p;
	public GameObject GO_rainbow;
	public GameObject GO_rainbow_eff;
	public GameObject GO_rainbow_dis;
	public GameObject GO_stage;

	/// <summary>
	/// comets[k] holds the bubble labelled k+1, so comets[targetNum-1] is the one the player has to
	/// tap next, or null if it has not spawned yet.
	/// </summary>
	GameObject[] comets;
	/// <summary>
	/// Combo clearing in Update removes wrong bubbles from these arrays oldest first, starting at
	/// destroyNum and destroyNum_p2.
	/// </summary>
	GameObject[] err_comets;
	/// <summary>
	/// Indexed by rainbow_num; endGame walks the whole array and skips the null slots.
	/// </summary>
	GameObject[] rainbows;
	GameObject[] comets_p2;
	GameObject[] err_comets_p2;
	GameObject[] rainbows_p2;

	public GameObject UI_pause_option;
	public GameObject UI_pause;
	public GameObject UI_end;
	public GameObject UI_game;
	public GameObject UI_highscore;
	public GameObject UI_setting;
	public GameObject UI_score;
	public GameObject UI_scorep2;
	public GameObject UI_score_high;
	public GameObject UI_wait;
	public GameObject UI_wait_p2;
	public GameObject UI_win;
	public GameObject UI_win_p2;
	public GameObject UI_deuce;
	public GameObject UI_endscore;
	public GameObject UI_newrecord;
	public GameObject UI_saysome;

	public AudioSource audio_shotball;//p1
	public AudioSource audio_shotball_p2;//p2

	int rainbow_num=0;
	int rainbow_num_p2=0;
	/// <summary>
	/// Time of p1's last successful tap, compared against combo_time.
	/// </summary>
	float last_time;
	/// <summary>
	/// Static, so it is shared by every instance and is not reset by a scene reload; intial sets it
	/// back to true. Spawning, input and the Escape key behaviour all check it.
	/// </summary>
	public static bool is_run=true;
	float last_time_p2;
	/// <summary>
	/// Count of quick follow-up taps in p1's current chain. Bonus points start once it reaches 3.
	/// </summary>
	int combo_num=0;
	int combo_num_p2=0;
	/// <summary>
	/// Live bubble count on p1's side. Each spawn adds one and each removal subtracts one, and
	/// exam_ball_amount compares it with the limits.
	/// </summary>
	public int ball_amount=0;
	public int ball_amount_p2=0;

	Text score_text;

	/// <summary>
	/// Stays false until the countdown finishes; taps are ignored before then.
	/// </summary>
	bool game_start;
	/// <summary>
	/// Index of the oldest wrong bubble that combo clearing has not removed yet.
	/// </summary>
	int destroyNum=0;
	int destroyNum_p2=0;
	/// <summary>
	/// Read only by pause, which restarts the scene when it is true.
	/// </summary>
	bool gameOver;
	/// <summary>
	/// Set for 0.5 s after p1 taps a number out of order; while it is set, p1's rainbow and number
	/// taps are rejected.
	/// </summary>
	bool pause_p1;
	bool pause_p2;
	/// <summary>
	/// Set when p1 is out. It stops spawning on p1's side and stops p1's taps from counting.
	/// </summary>
	bool die_p1;
	bool die_p2;

	public GameObject nameTXT;
	public GameObject speakTXT;

	/// <summary>
	/// Reference portrait resolution and camera size that Awake scales against.
	/// </summary>
	public float baseWidth=1536f;
	public float baseHeight=2048f;
	public float baseOrthographicSize=5f;

	/// <summary>
	/// Sets the orthographic size so the base width stays visible on taller screens. Example: on a
	/// 1080x1920 screen, 1920/1080*1536/2048*5 is about 6.67, which is used. On a 1536x2048 screen
	/// or anything wider, the result is 5 or less, so the Max keeps 5.
	/// </summary>
	void Awake(){
		
		float targetaspect=  (float)Screen.height / (float)Screen.width * baseWidth/baseHeight*baseOrthographicSize;
		
		Camera.main.orthographicSize = Mathf.Max(targetaspect, baseOrthographicSize);
	}
	
	// Use this for initialization
	void Start () {

		score_text=GO_score.GetComponentInChildren<Text>();

		// All six spawn arrays are allocated at full capacity up front; the counters index into
		// them.
		comets=new GameObject[max_comet_num];
		err_comets=new GameObject[max_comet_num];
		rainbows=new GameObject[max_comet_num];
		comets_p2=new GameObject[max_comet_num];
		err_comets_p2=new GameObject[max_comet_num];
		rainbows_p2=new GameObject[max_comet_num];

		if(PlayerPrefs.HasKey("HighScore")){

			int oldHIGH= PlayerPrefs.GetInt("HighScore");
			}

		// Two-player mode is detected by whether the third pivot is assigned in the inspector.
		// This overrides any value set on player_num.
		player_num=(pivots[2]!=null)?2:1;

		Debug.Log ("PLAYER NUM :" + player_num);

		// Each repeat rate is drawn once here and then stays fixed for the whole round. Rainbows
		// first appear after 18 s and wrong bubbles after 7 s.
		switch(player_num){
		case 1:InvokeRepeating("createErrorBubble", 7f, create_time*3 * UnityEngine.Random.Range(1.2f, 1.5f));
			InvokeRepeating("createRainbow", 18f, UnityEngine.Random.Range(4f,9f));
			break;
		case 2:InvokeRepeating("createErrorBubble", 7f, create_time*3 * UnityEngine.Random.Range(0.7f, 1.5f));
			InvokeRepeating("createRainbow", 18f, UnityEngine.Random.Range(4f,7f));

			InvokeRepeating("createErrorBubble_p2", 7f, create_time*3 * UnityEngine.Random.Range(0.7f, 1.5f));
			InvokeRepeating("createRainbow_p2", 18f, UnityEngine.Random.Range(4f,7f));


			break;
		}

		// intial must run before spawning starts: is_run is static, so a false value left from an
		// earlier pause or ending would otherwise block every spawn.
		intial();
		StartCoroutine(startcount());
	}
	

	/// <summary>
	/// Resets time scale, the static run flag, the expected numbers and the live counts for a fresh
	/// round.
	/// </summary>
	void intial(){
		Time.timeScale=1;
		start_time = Time.time;
		is_run = true;
		targetNum=1;
		targetNum_p2=1;

		ball_amount=0;
		ball_amount_p2=0;
	}

	/// <summary>
	/// Next number p1 must tap. It starts at 1 to match the first bubble, which is named "1".
	/// </summary>
	int targetNum=1;
	int targetNum_p2=1;

	/// <summary>
	/// Drives the countdown and the difficulty ramp. After the countdown, each stage cancels the
	/// numbered-bubble invoke and restarts it with a shorter random interval. One-player stage
	/// starts fall at about 12.1 s, 32.1, 62.1, 92.1, 132.1, 162.1 and 177.1 s, and the last rate
	/// (0.32 to 0.56 s) lasts until the round ends. WaitForSeconds uses scaled time, so a pause
	/// freezes the schedule.
	/// </summary>
	private IEnumerator startcount(){
		yield return new WaitForSeconds(0.3f);

		switch(player_num)
		{
		case 1:
			// Numbered bubbles start at one per second straight away, so several exist before
			// game_start allows taps.
			InvokeRepeating("createRightBubble",0,1);
			Instantiate(GO_start[0]);
			yield return new WaitForSeconds(1);

			Instantiate(GO_start[1]);
			yield return new WaitForSeconds(1);

			Instantiate(GO_start[2]);
			yield return new WaitForSeconds(1);

			Instantiate (GO_start [3]);
			yield return new WaitForSeconds (0.8f);

			// From here input is accepted.
			game_start = true;
			
			yield return new WaitForSeconds (8);
			CancelInvoke ("createRightBubble");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.75f, 0.99f));
			yield return new WaitForSeconds (20);
			CancelInvoke ("createRightBubble");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.75f, 0.99f));

			yield return new WaitForSeconds (30);
			CancelInvoke ("createRightBubble");
			Debug.Log(" mildium");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.7f, 0.9f));


			yield return new WaitForSeconds (30);
			CancelInvoke ("createRightBubble");
			Debug.Log("hard");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.65f, 0.9f));



			yield return new WaitForSeconds (40);
			CancelInvoke ("createRightBubble");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.55f, 0.85f));

			
			yield return new WaitForSeconds (30);
			CancelInvoke ("createRightBubble");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.5f, 0.8f));

			
			yield return new WaitForSeconds (15);
			CancelInvoke ("createRightBubble");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.45f, 0.8f));
			Debug.Log(" very hard");

			yield return new WaitForSeconds (15);
			CancelInvoke ("createRightBubble");
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.4f, 0.7f));

			break;


		// Two-player mode shows no first countdown object. It also starts the periodic decay of
		// p1's combo bar.
		case 2:
			InvokeRepeating("createRightBubble",0,1);
			InvokeRepeating("createRightBubble_p2",0,1);
			InvokeRepeating("exam_p1_combo",0,2.5f);
			yield return new WaitForSeconds(1);

			Instantiate(GO_start[1]);
			yield return new WaitForSeconds(1);

			Instantiate(GO_start[2]);
			yield return new WaitForSeconds(1);
			
			Instantiate (GO_start [3]);
			yield return new WaitForSeconds (0.8f);
			
			game_start = true;
			
			yield return new WaitForSeconds (20);
			CancelInvoke ("createRightBubble");CancelInvoke ("createRightBubble_p2");
			
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.75f, 1f));
			InvokeRepeating("createRightBubble_p2",0,create_time*UnityEngine.Random.Range(0.75f, 1f));
			
			
			
			
			yield return new WaitForSeconds (40);
			CancelInvoke ("createRightBubble");CancelInvoke ("createRightBubble_p2");
			
			
			InvokeRepeating("createRightBubble",0,create_time*UnityEngine.Random.Range(0.65f, 0.8f));
			InvokeRepeating("createRightBubble_p2",0,create_time*UnityEngine.Random.Range(0.65f, 0.8f));


			break;
		}
	}
	
	/// <summary>
	/// Every 2.5 s, turns off p1's highest lit combo-bar segment and moves the index back one. Only
	/// p1's bar is decayed here.
	/// </summary>
	public void exam_p1_combo(){
		if(bar_active_index>0)
		{
			bar_active_index-=1;
			combo_bar[bar_active_index].SetActive(false);
		}
	}
	//game option
	public void pauseGame(){
		MasterAudio.PlaySoundAndForget("button_back");
		Time.timeScale=0;
		is_run=false;
		UI_game.SetActive(false);
		UI_pause_option.SetActive(true);
		UI_pause.SetActive(true);
		UI_highscore.SetActive(false);
		UI_setting.SetActive(false);
	}

	public void resumeGame(){
		is_run=true;
		Time.timeScale=1;
		UI_game.SetActive(true);
		UI_pause_option.SetActive(false);
		UI_pause.SetActive(false);
		UI_highscore.SetActive(false);
		UI_setting.SetActive(false);
	}

	bool end=false;
	/// <summary>
	/// Clears is_run first so no new bubbles spawn, then removes every remaining bubble with an
	/// effect. Numbered bubbles are removed from the first one not yet tapped (targetNum-1) onward,
	/// and wrong ones from destroyNum onward. The end flag lets the ending coroutine start only
	/// once, even though the ball-limit check and wrong taps can call this again.
	/// </summary>
	public void endGame(){
		is_run=false;
		for(int i=targetNum-1 ; i<=goNum;i++)
			destroy_item_effect(comets[i]);
		for(int i=destroyNum ; i<=err_goNum;i++)
			destroy_item_effect(err_comets[i]);
		foreach(GameObject go in rainbows)
			destroy_item_effect (go);

		for(int i=targetNum_p2-1;i<=goNum_p2;i++)
			destroy_item_effect(comets_p2[i]);

		for(int i=destroyNum_p2;i<=err_goNum_p2;i++)
			destroy_item_effect(err_comets_p2[i]);
		foreach(GameObject go in rainbows_p2)
			destroy_item_effect (go);
		if(!end){
			switch(player_num)
			{
			case 1:
				StartCoroutine(playerEnding());
				break;
			case 2:
				StartCoroutine(playerEnding_2p());
				break;
			}

		}
	end=true;

	}

	/// <summary>
	/// After 1 s, hides the playfield and sends the score to the counter display. A score below an
	/// existing record shows the end panel with the old record. Otherwise the score is stored and
	/// sent to the server; a tie counts as a record, so a stored 120 against a score of 120 is
	/// saved and posted.
	/// </summary>
	private IEnumerator playerEnding() {
		yield return new WaitForSeconds(1);
		UI_game.SetActive(false);
		GO_stage.SetActive(false);
		int oldHIGH= PlayerPrefs.GetInt("HighScore");
		UI_score.GetComponent<changeTxt>().targetNum=the_score;
		if (PlayerPrefs.HasKey("HighScore") && the_score < oldHIGH) {
			UI_end.SetActive(true);
			UI_score_high.GetComponent<changeTxt>().targetNum=oldHIGH;
		} else {
			PlayerPrefs.SetInt("HighScore", the_score);
			StartCoroutine(IGetScoreOrder());
		}

	}

	/// <summary>
	/// Reads the player's name and message from the UI texts and uploads them with the score.
	/// </summary>
	public void uh_speak() {
		name = nameTXT.GetComponent<Text>().text;
		speak = speakTXT.GetComponent<Text>().text;
		StartCoroutine(ISetData());
	}


	/// <summary>
	/// Posts the stored high score as a form body. A reply of exactly "1" shows the new-record
	/// panel and the message input, which leads to uh_speak. Any other reply shows the end panel
	/// and uploads straight away with empty name and message. A network error only shows the end
	/// panel with the current score.
	/// </summary>
	private IEnumerator IGetScoreOrder() {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/x-www-form-urlencoded");
		string data = "case=score_order&score="+PlayerPrefs.GetInt("HighScore"); 
		byte[] bs = System.Text.Encoding.UTF8.GetBytes(data);   //把編碼設為UTF-8, Unity 的 WWW 只支援此編碼.
		WWW www = new WWW(this.url, bs, headers);

		yield return www;

		if (www.error != null) {
			Debug.LogError(www.error);
			UI_end.SetActive(true);
			UI_score_high.GetComponent<changeTxt>().targetNum=the_score;
		} else {
			string txt = www.text;
			switch (txt) {
			case "1":
				Debug.Log("Universal NO.1");
				UI_newrecord.SetActive(true);
				UI_saysome.SetActive(true);
				break;

			default: 
				UI_end.SetActive(true);
				UI_newrecord.SetActive(true);
				UI_endscore.SetActive(false);
				UI_score_high.GetComponent<changeTxt>().targetNum=the_score;
				StartCoroutine(ISetData());
				break;
			}
		}
	}

	/// <summary>
	/// Filled by uh_speak. While both this and speak are empty, ISetData stays in the current
	/// scene.
	/// </summary>
	private string name = string.Empty;
	private string speak = string.Empty;
	
	/// <summary>
	/// Posts score, name and message. EscapeURL keeps characters such as &amp; and = in user text
	/// from splitting the form fields. The highscore scene is loaded only after a successful post
	/// that carried a name or a message.
	/// </summary>
	public IEnumerator ISetData() {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/x-www-form-urlencoded");
		string data = "case=upload_score&score=" + the_score.ToString() + "&name=" + WWW.EscapeURL(name ?? string.Empty) + "&speak=" + WWW.EscapeURL(speak ?? string.Empty);
		byte[] bs = System.Text.Encoding.UTF8.GetBytes(data);   //把編碼設為UTF-8, Unity 的 WWW 只支援此編碼.
		WWW www = new WWW(this.url, bs, headers);
		yield return www;

		if (www.error != null) {
			Debug.Log("error");
			yield return null;
		} else {
			Debug.Log(www.text);
			
			if(name != string.Empty || speak != string.Empty ){//if not empty go high score
				Application.LoadLevel("highscore");
			}
			
		}
	}

	private string url = "http://www.scoreboard.example/Numberace/caller.php";

	/// <summary>
	/// Waits 0.65 s, hides both waiting overlays and shows both scores. After 1.25 s more it shows
	/// the winner panel; equal scores show the deuce panel.
	/// </summary>
	private IEnumerator playerEnding_2p() {
		yield return new WaitForSeconds(0.65f);
		UI_wait.SetActive(false);
		UI_wait_p2.SetActive(false);
		GO_stage.SetActive(false);
		UI_game.SetActive(false);
		UI_end.SetActive(true);
		UI_score.GetComponent<changeTxt>().targetNum=the_score;
		UI_scorep2.GetComponent<changeTxt>().targetNum=the_score_p2;

		yield return new WaitForSeconds(1.25f);
		is_run = false;
		
		if(the_score>the_score_p2)//p1 win 2p
		{
			trace("p1 win");
			UI_win.SetActive (true);
		}
		else if(the_score<the_score_p2)//p2 win 2p
		{
			trace("p2 win");
			UI_win_p2.SetActive(true);
		}else{//DEUCE
			UI_deuce.SetActive(true);
			trace("deuce");
		}
		
		
	}


	/// <summary>
	/// Opens the high-score panel inside the pause overlay without changing the time scale.
	/// </summary>
	public void showHighScore(){
		UI_pause_option.SetActive(true);
		UI_game.SetActive(false);
		UI_pause.SetActive(false);
		UI_highscore.SetActive(true);

	}

	/// <summary>
	/// Same panel switch as showHighScore, for the settings view.
	/// </summary>
	public void showSetting(){

		UI_pause_option.SetActive(true);
		UI_pause.SetActive(false);
		UI_game.SetActive(false);
		UI_setting.SetActive(true);

	}
//game option


	// Update is called once per frame
	void Update () {

		// Escape pauses a running game. When the game is not running, whether paused or ended, it
		// leaves for the menu.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if(is_run){
			pauseGame();
			}else{
				Application.LoadLevel("menu");
			}

		}

		// A combo of 3 or more that has gone quiet for longer than combo_time is cashed in by
		// removing combo_num/2 of the player's oldest wrong bubbles. For example, a combo of 7
		// removes up to 3. If the slot at destroyNum is null, nothing advances and the remaining
		// iterations do nothing.
		if(combo_num>=3 && Time.time-last_time>combo_time){
			MasterAudio.PlaySoundAndForget("combo_eff");
			for(int i=0;i<combo_num/2;i++)
			if(err_comets[destroyNum]!=null){
					if(system_config.is_particle_on){
					Vector3 v3=err_comets[destroyNum].transform.position;
					Instantiate(GO_bomp, v3, Quaternion.identity);
					}
					Destroy(err_comets[destroyNum]);
					destroyNum++;
					ball_amount--;
			}
		GO_combo.SetActive(false);
			combo_num=0;
		}

		// Mirror of the p1 cash-in. This branch spawns the explosion effect without checking the
		// particle setting.
		if(combo_num_p2>=3 && Time.time-last_time_p2>combo_time){
			MasterAudio.PlaySoundAndForget("combo_eff");
			for(int i=0;i<combo_num_p2/2;i++)
				if(err_comets_p2[destroyNum_p2]!=null){
				
				Vector3 v3=err_comets_p2[destroyNum_p2].transform.position; 
					Instantiate(GO_bomp,v3 , Quaternion.identity);
					Destroy(err_comets_p2[destroyNum_p2]);
					destroyNum_p2++;
					ball_amount_p2--;
				}
		GO_combo_p2.SetActive(false);
		combo_num_p2=0;
		}
		// Desktop builds read a single mouse button; all other device types read every touch, so
		// two players can tap at once.
		if(SystemInfo.deviceType.ToString()=="Desktop")
			checkMouse();
		 else
			checkTouch();
	}
	
	/// <summary>
	/// Two-player attack meter. Each combo tap by p1 lights one more segment of p1's bar. When the
	/// last segment lights, filling is disabled, the bar drains top-down one segment every 0.25 s
	/// after a 2.5 s hold, and then three wrong bubbles are spawned on p2's side.
	/// </summary>
	private IEnumerator cleanP1_combo(){
		if (player_num == 2 && combo_eff_on) {

			if(bar_active_index<combo_bar.Length-1){
				combo_bar[bar_active_index].SetActive(true);
				bar_active_index+=1;
			}
			else if(bar_active_index==combo_bar.Length-1){
				combo_eff_on=false;
				combo_bar[bar_active_index].SetActive(true);
				bar_active_index=0;
				
				yield return new WaitForSeconds(2.5f);
				for(int i=combo_bar.Length-1;i>=0;i--){ 
					yield return new WaitForSeconds(0.25f);
					combo_bar[i].SetActive(false);
				}
				combo_eff_on=true;
				createErrorBubble_p2();createErrorBubble_p2();createErrorBubble_p2();
			}
		}}
	/// <summary>
	/// Mirror of cleanP1_combo: p2's full bar sends three wrong bubbles to p1.
	/// </summary>
	private IEnumerator cleanP2_combo(){
		if (player_num == 2 && combo_eff_on_p2) {

			if(bar_active_index_p2<combo_bar_p2.Length-1){
				combo_bar_p2[bar_active_index_p2].SetActive(true);
				bar_active_index_p2+=1;
			}
			else if(bar_active_index_p2==combo_bar_p2.Length-1){
				combo_eff_on_p2=false;
				combo_bar_p2[bar_active_index_p2].SetActive(true);
				bar_active_index_p2=0;				
				yield return new WaitForSeconds(2.5f);
				for(int i=(combo_bar_p2.Length-1);i>=0;i--){ 
					yield return new WaitForSeconds(0.25f);
					combo_bar_p2[i].SetActive(false);
				}
				combo_eff_on_p2=true;
				createErrorBubble();	createErrorBubble();createErrorBubble();
			}
		}}
	/// <summary>
	/// Eleven segments by default, so filling the bar takes eleven combo taps without decay in
	/// between.
	/// </summary>
	public GameObject[] combo_bar = new GameObject [11];
	public GameObject[] combo_bar_p2 = new GameObject [11];
	/// <summary>
	/// False while a full bar is draining, so combo taps during the drain do not refill it.
	/// </summary>
	bool combo_eff_on=true;
	bool combo_eff_on_p2=true;

	/// <summary>
	/// Classifies the object under a click in a fixed order: p1 rainbow, p2 rainbow, p1's next
	/// number, p2's next number, p1 wrong bubble, p2 wrong bubble. Anything else counts as an
	/// out-of-order tap. Objects tagged "Stage" are ignored.
	/// </summary>
	void checkMouse(){
		if(Input.GetMouseButtonDown(0)&&game_start && is_run ){
			trace("p1 target="+targetNum+"    p2 target="+targetNum_p2);

			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
			
		if(hit.collider!=null&&hit.collider.gameObject.tag!="Stage"){
			Debug.Log ("hit>>>"+hit.collider.gameObject.name);

				// A rainbow scores like a successful tap for combos. If the bubble with the next
				// expected number exists, it is removed with the rainbow and the count advances:
				// with targetNum 5, bubble "5" goes and targetNum becomes 6. If that bubble has
				// not spawned yet, the rainbow alone is worth 500.
				if(hit.collider.gameObject.tag=="Bomb"&&hit.collider.gameObject.name=="rainbow" && !die_p1){
					if(!pause_p1){
						Instantiate(GO_rainbow_eff, hit.collider.gameObject.transform.position, Quaternion.identity); 
						if(Time.time-last_time<=combo_time){
							combo_num++;
							if(combo_num>=3){
								the_score+=(combo_num*2);
								GO_combo.SetActive(true);
								GO_combo.transform.position=hit.collider.gameObject.transform.position;
								StartCoroutine(cleanP1_combo());
							}
						}
						else {
							GO_combo.SetActive(false);
							combo_num=0;
						}
						last_time=Time.time;
						if(comets[targetNum-1]!=null){
							// Any exception here prints "error" and skips the rest of the block,
							// so the score and targetNum may be left unchanged for that tap.
							try{
								MasterAudio.PlaySoundAndForget("rainbow_eff");
								if(system_config.is_particle_on){
								Vector3 v3=comets[targetNum-1].transform.position; 
                                Instantiate(GO_rainbow_eff, v3, Quaternion.identity);
								}
								
								Destroy(comets[targetNum-1]);
								
								Destroy(hit.collider.gameObject);
								ball_amount-=2;
								the_score+=10;
								GO_score.GetComponent<changeTxt>().targetNum=the_score;
								
								targetNum++;
								GO_target_txt.GetComponent<Text>().text=targetNum.ToString();
							}catch(Exception e){
								MonoBehaviour.print("error");
							}

						}
						else {
							Destroy(hit.collider.gameObject);
							ball_amount--;
							MasterAudio.PlaySoundAndForget("rainbow special");
							
							the_score+=500;
							GO_score.GetComponent<changeTxt>().targetNum=the_score;
						}
					}
					else{
						MasterAudio.PlaySoundAndForget("error");
					}
				}else if(hit.collider.gameObject.tag=="Bomb"&&hit.collider.gameObject.name=="rainbow_p2" && !die_p2){
					if(!pause_p2){
						if(system_config.is_particle_on){
						Instantiate(GO_rainbow_eff, hit.collider.gameObject.transform.position, Quaternion.identity); }
						if(Time.time-last_time_p2<=combo_time){
							combo_num_p2++;
							if(combo_num_p2>=3){
								the_score_p2+=(combo_num_p2*2);
								GO_combo_p2.SetActive(true);
								GO_combo_p2.transform.position=hit.collider.gameObject.transform.position;
								StartCoroutine(cleanP2_combo());
							}
						}
						else {
							GO_combo_p2.SetActive(false);
							combo_num_p2=0;
						}
						last_time_p2=Time.time;
						if(comets_p2[targetNum_p2-1]!=null){
							try{
								MasterAudio.PlaySoundAndForget("rainbow_eff");
								if(system_config.is_particle_on){
								Vector3 v3=comets_p2[targetNum_p2-1].transform.position;
                                Instantiate(GO_rainbow_eff,v3 , Quaternion.identity);
								}
								Destroy(comets_p2[targetNum_p2-1]);
								Destroy(hit.collider.gameObject);
								ball_amount_p2-=2;
								the_score_p2+=10;
								GO_score_p2.GetComponent<changeTxt>().targetNum=the_score_p2;
								
								targetNum_p2++;
								GO_target_txt_p2.GetComponent<Text>().text=targetNum_p2.ToString();
							}catch(Exception e){
								MonoBehaviour.print("error");
							}
							
						}
						else {
							Destroy(hit.collider.gameObject);
							ball_amount_p2--;
							MasterAudio.PlaySoundAndForget("rainbowspecial");

							the_score_p2+=500;
							GO_score_p2.GetComponent<changeTxt>().targetNum=the_score_p2;
						}
					}
				}else if(hit.collider.gameObject.name==targetNum.ToString() && !die_p1){
					if(!pause_p1){
						if(system_config.is_voice_on){
							audio_shotball.Play();
						}
						if(system_config.is_particle_on){
						Instantiate(GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
						}
						targetNum++;
						the_score+=10;
						GO_score.GetComponent<changeTxt>().targetNum=the_score;
						GO_target_txt.GetComponent<Text>().text=targetNum.ToString();
						
						
						// The first tap of a chain resets the count to 0 and each quick follow-up
						// adds one. With taps 0.5 s apart the counts run 0, 1, 2, 3, so the fourth
						// tap earns 10 plus a bonus of 3*2=6.
						if(Time.time-last_time<=combo_time){
							combo_num++;
							if(combo_num>=3){
								the_score+=(combo_num*2);
								GO_combo.SetActive(true);
								GO_combo.transform.position=hit.collider.gameObject.transform.position;
								StartCoroutine(cleanP1_combo());
							}
						}
						else {
							GO_combo.SetActive(false);
							combo_num=0;
						}
						last_time=Time.time;
						
						Destroy(GameObject.Find(hit.collider.gameObject.name));
						ball_amount--;

					}
				}else if(hit.collider.gameObject.name==targetNum_p2.ToString()+"_p2" && !die_p2){
					if(!pause_p2){
						if(system_config.is_voice_on){
							audio_shotball_p2.Play();
						}
						if(system_config.is_particle_on){
						Instantiate(GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
						}
						targetNum_p2++;
						the_score_p2+=10;
						GO_score_p2.GetComponent<changeTxt>().targetNum=the_score_p2;
						GO_target_txt_p2.GetComponent<Text>().text=targetNum_p2.ToString();
						
						
						if(Time.time-last_time_p2<=combo_time){
							combo_num_p2++;
							if(combo_num_p2>=3){
								the_score_p2+=(combo_num_p2*2);
								GO_combo_p2.SetActive(true);
								GO_combo_p2.transform.position=hit.collider.gameObject.transform.position;
								StartCoroutine(cleanP2_combo());
							}
						}
						else {
							GO_combo_p2.SetActive(false);
							combo_num_p2=0;
						}
						last_time_p2=Time.time;
						
						Destroy(GameObject.Find(hit.collider.gameObject.name));
						ball_amount_p2--;
						
					}
				}else if(hit.collider.gameObject.name=="wrong" && !die_p1){
					MasterAudio.PlaySoundAndForget("dead");
					if(system_config.is_particle_on){
					Instantiate(GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
					}
					if(system_config.is_vibration_on){
						Handheld.Vibrate();
					}
					Destroy(GameObject.Find(hit.collider.gameObject.name));
					ball_amount--;
					die_p1=true;

					if(player_num==1){
						endGame();
					}else{
						if(die_p2)
						{
							UI_wait.SetActive(true);
							endGame();
						}
						else
						{
							UI_wait.SetActive(true);
						}
					}
					
					
				}else if(hit.collider.gameObject.name=="wrong_p2"  && !die_p2){
					MasterAudio.PlaySoundAndForget("dead");
					
					if(system_config.is_particle_on){
					Instantiate(GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
					}
					if(system_config.is_vibration_on){
						Handheld.Vibrate();
					}
					Debug.Log ("YOU GOT THE WRONG NUMBER");
					Destroy(GameObject.Find(hit.collider.gameObject.name));
					die_p2=true;
					ball_amount_p2--;
					
					if(!die_p1){
						UI_wait_p2.SetActive(true);
					}
					else if(die_p1)
					{
						UI_wait_p2.SetActive(true);
						endGame();
					}
					
				}else{
					MasterAudio.PlaySoundAndForget("error");
					if(system_config.is_vibration_on){
						Handheld.Vibrate();
					}
					Ball_setup err=hit.collider.gameObject.GetComponentInParent<Ball_setup>();
					err.change_name();

					if(hit.collider.gameObject.tag!="p2"){
						if(!die_p1){
							pause_p1=true;
							createErrorBubble();
							StartCoroutine(unlock_p1());
						}
					}else{
						if(!die_p2){
							pause_p2=true;
							createErrorBubble_p2();
							StartCoroutine(unlock_p2());
						}
					}
					
				}
				Debug.Log("P1 Score:"+the_score.ToString()+", P2 Score:"+the_score_p2.ToString());

				}	
		}
	}

	//touch method
	void checkTouch() {
		for (int i=0; i<Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (is_run && game_start) {

					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (i).position);
					RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction);

					if (hit.collider != null && hit.collider.gameObject.tag != "Stage") {
						Debug.Log ("hit>>>" + hit.collider.gameObject.name);
				
						if (hit.collider.gameObject.tag == "Bomb" && hit.collider.gameObject.name == "rainbow" && !die_p1) {
							if (!pause_p1) {
								Instantiate (GO_rainbow_eff, hit.collider.gameObject.transform.position, Quaternion.identity); 
								if (Time.time - last_time <= combo_time) {
									combo_num++;
									if (combo_num >= 3) {
										the_score += (combo_num * 2);
										GO_combo.SetActive (true);
										GO_combo.transform.position = hit.collider.gameObject.transform.position;
										StartCoroutine (cleanP1_combo ());
									}
								} else {
									GO_combo.SetActive (false);
									combo_num = 0;
								}
								last_time = Time.time;
								if (comets [targetNum - 1] != null) {
									try {
										MasterAudio.PlaySoundAndForget ("rainbow_eff");
										if (system_config.is_particle_on) {
											Vector3 v3 = comets [targetNum - 1].transform.position; 
											Instantiate (GO_rainbow_eff, v3, Quaternion.identity);
										}
										Destroy (comets [targetNum - 1]);
								
										Destroy (hit.collider.gameObject);
										ball_amount -= 2;
										the_score += 10;
										GO_score.GetComponent<changeTxt> ().targetNum = the_score;
								
										targetNum++;
										GO_target_txt.GetComponent<Text> ().text = targetNum.ToString ();
									} catch (Exception e) {
										MonoBehaviour.print ("error");
									}
							
								} else {
									Destroy (hit.collider.gameObject);
									ball_amount--;
									MasterAudio.PlaySoundAndForget ("rainbow special");
							
									the_score += 500;
									GO_score.GetComponent<changeTxt> ().targetNum = the_score;
								}
							} else {
								MasterAudio.PlaySoundAndForget ("error");
							}
						} else if (hit.collider.gameObject.tag == "Bomb" && hit.collider.gameObject.name == "rainbow_p2" && !die_p2) {
							if (!pause_p2) {
								if (system_config.is_particle_on) {
									Instantiate (GO_rainbow_eff, hit.collider.gameObject.transform.position, Quaternion.identity); 
								}
								if (Time.time - last_time_p2 <= combo_time) {
									combo_num_p2++;
									if (combo_num_p2 >= 3) {
										the_score_p2 += (combo_num_p2 * 2);
										GO_combo_p2.SetActive (true);
										GO_combo_p2.transform.position = hit.collider.gameObject.transform.position;
										StartCoroutine (cleanP2_combo ());
									}
								} else {
									GO_combo_p2.SetActive (false);
									combo_num_p2 = 0;
								}
								last_time_p2 = Time.time;
								if (comets_p2 [targetNum_p2 - 1] != null) {
									try {
										MasterAudio.PlaySoundAndForget ("rainbow_eff");
										if (system_config.is_particle_on) {
											Vector3 v3 = comets_p2 [targetNum_p2 - 1].transform.position;
											Instantiate (GO_rainbow_eff, v3, Quaternion.identity);
										}
										Destroy (comets_p2 [targetNum_p2 - 1]);
										Destroy (hit.collider.gameObject);
										ball_amount_p2 -= 2;
										the_score_p2 += 10;
										GO_score_p2.GetComponent<changeTxt> ().targetNum = the_score_p2;
								
										targetNum_p2++;
										GO_target_txt_p2.GetComponent<Text> ().text = targetNum_p2.ToString ();
									} catch (Exception e) {
										MonoBehaviour.print ("error");
									}
							
								} else {
									Destroy (hit.collider.gameObject);
									ball_amount_p2--;
									MasterAudio.PlaySoundAndForget ("rainbowspecial");

									the_score_p2 += 500;
									GO_score_p2.GetComponent<changeTxt> ().targetNum = the_score_p2;
								}
							}
						} else if (hit.collider.gameObject.name == targetNum.ToString () && !die_p1) {
							if (!pause_p1) {
								if (system_config.is_voice_on) {
									audio_shotball.Play ();
								}
								if (system_config.is_particle_on) {
									Instantiate (GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
								}
								targetNum++;
								the_score += 10;
								GO_score.GetComponent<changeTxt> ().targetNum = the_score;
								GO_target_txt.GetComponent<Text> ().text = targetNum.ToString ();
						
						
								if (Time.time - last_time <= combo_time) {
									combo_num++;
									if (combo_num >= 3) {
										the_score += (combo_num * 2);
										GO_combo.SetActive (true);
										GO_combo.transform.position = hit.collider.gameObject.transform.position;
										StartCoroutine (cleanP1_combo ());
									}
								} else {
									GO_combo.SetActive (false);
									combo_num = 0;
								}
								last_time = Time.time;
						
								Destroy (GameObject.Find (hit.collider.gameObject.name));
								ball_amount--;
						
							}
						} else if (hit.collider.gameObject.name == targetNum_p2.ToString () + "_p2" && !die_p2) {
							if (!pause_p2) {
								if (system_config.is_voice_on) {
									audio_shotball_p2.Play ();
								}
								if (system_config.is_particle_on) {
									Instantiate (GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
								}
								targetNum_p2++;
								the_score_p2 += 10;
								GO_score_p2.GetComponent<changeTxt> ().targetNum = the_score_p2;
								GO_target_txt_p2.GetComponent<Text> ().text = targetNum_p2.ToString ();
						
						
								if (Time.time - last_time_p2 <= combo_time) {
									combo_num_p2++;
									if (combo_num_p2 >= 3) {
										the_score_p2 += (combo_num_p2 * 2);
										GO_combo_p2.SetActive (true);
										GO_combo_p2.transform.position = hit.collider.gameObject.transform.position;
										StartCoroutine (cleanP2_combo ());
									}
								} else {
									GO_combo_p2.SetActive (false);
									combo_num_p2 = 0;
								}
								last_time_p2 = Time.time;
						
								Destroy (GameObject.Find (hit.collider.gameObject.name));
								ball_amount_p2--;
						
							}
						} else if (hit.collider.gameObject.name == "wrong" && !die_p1) {
							MasterAudio.PlaySoundAndForget ("dead");
							if (system_config.is_particle_on) {
								Instantiate (GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
							}
							if (system_config.is_vibration_on) {
								Handheld.Vibrate ();
							}
							Destroy (GameObject.Find (hit.collider.gameObject.name));
							ball_amount--;
							die_p1 = true;
					
							if (player_num == 1) {
								endGame ();
							} else {
								if (die_p2) {
									UI_wait.SetActive(true);
									endGame();
								} else {
									UI_wait.SetActive(true);
								}
							}
					
					
						} else if (hit.collider.gameObject.name == "wrong_p2" && !die_p2) {
							MasterAudio.PlaySoundAndForget ("dead");
					
							if (system_config.is_particle_on) {
								Instantiate (GO_destroy_p, hit.collider.gameObject.transform.position, Quaternion.identity);
							}
							if (system_config.is_vibration_on) {

								Handheld.Vibrate ();

							}
							Debug.Log ("YOU GOT THE WRONG NUMBER");
							Destroy (GameObject.Find (hit.collider.gameObject.name));
							die_p2 = true;
							ball_amount_p2--;
					
							if (die_p1) {
								UI_wait_p2.SetActive(true);
								endGame();
							} else {
								UI_wait_p2.SetActive(true);
							}
					
						} else {
							MasterAudio.PlaySoundAndForget ("error");
							if (system_config.is_vibration_on) {
								Handheld.Vibrate ();
							}
							Ball_setup err = hit.collider.gameObject.GetComponentInParent<Ball_setup> ();
							err.change_name ();
					
							if (hit.collider.gameObject.tag != "p2") {
								if(!die_p1){
									pause_p1 = true;
									createErrorBubble ();
									StartCoroutine (unlock_p1 ());
								}
							} else {
								if(!die_p2){
									pause_p2 = true;
									createErrorBubble_p2 ();
									StartCoroutine (unlock_p2 ());
								}
							}
					
						}
				
						Debug.Log ("P1 Score:" + the_score.ToString () + ", P2 Score:" + the_score_p2.ToString ());
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The lock uses scaled time, so a pause during it keeps the player locked until play resumes.
	/// </summary>
	private IEnumerator unlock_p1(){
		yield return new WaitForSeconds(0.5f);
		pause_p1=false;
	}
	
	private IEnumerator unlock_p2(){
		yield return new WaitForSeconds(0.5f);
		pause_p2=false;}
	
	/// <summary>
	/// Rainbows are recognised by input only through the name "rainbow" and the "Bomb" tag. This
	/// code sets only the name, so the tag has to come from the prefab.
	/// </summary>
	private void createRainbow(){
		if(is_run && !die_p1){
			MasterAudio.PlaySoundAndForget("create");
			
            rainbows[rainbow_num] = (GameObject)Instantiate(GO_rainbow, randomV3inPivot("p1"), Quaternion.identity);
			rainbows[rainbow_num].name = "rainbow";
			ball_amount++;
			rainbow_num++;
		}
	}
	
	/// <summary>
	/// Every wrong bubble is named "wrong"; the live-bubble limit is checked after each spawn.
	/// </summary>
	private void createErrorBubble(){
		if (err_goNum < max_comet_num && is_run && !die_p1) {
			MasterAudio.PlaySoundAndForget("create");
			
			err_comets [err_goNum] = (GameObject)Instantiate( comet, randomV3inPivot("p1"), Quaternion.identity);
			err_comets [err_goNum].name = "wrong";
			float size = randomScaleF ();
			err_comets [err_goNum].transform.localScale = new Vector3 (size, size, 0);
			
			err_goNum ++;
			ball_amount++;
			
			exam_ball_amount ();
		}
	}
	
	/// <summary>
	/// Names and labels come from goNum+1, so spawn order equals counting order and the name lookup
	/// in input finds exactly the expected bubble.
	/// </summary>
	private void createRightBubble(){
		if (goNum < max_comet_num && is_run && !die_p1) {
			MasterAudio.PlaySoundAndForget("create");
			
			comets [goNum] = (GameObject)Instantiate( comet, randomV3inPivot("p1"), Quaternion.identity);
			comets [goNum].name = (goNum + 1).ToString ();
			comets [goNum].GetComponentInChildren<TextMesh> ().text = (goNum + 1).ToString ();

			float size = randomScaleF ();
			comets [goNum].transform.localScale = new Vector3 (size, size, 0);
			
			goNum ++;
			ball_amount++;
			
			exam_ball_amount ();
		}
	}
	
	private void createRainbow_p2(){
		if(is_run && !die_p2){
			MasterAudio.PlaySoundAndForget("create");
			
			rainbows_p2[rainbow_num_p2] = (GameObject)Instantiate(GO_rainbow,randomV3inPivot("p2"), Quaternion.identity);
			rainbows_p2[rainbow_num_p2].name="rainbow_p2";
			
			ball_amount_p2++;
			rainbow_num_p2++;
			
		}
	}
	
	/// <summary>
	/// The "p2" tag routes out-of-order taps on p2's bubbles to p2's penalty.
	/// </summary>
	private void createErrorBubble_p2(){
		if(err_goNum_p2 < max_comet_num && is_run && !die_p2){
			MasterAudio.PlaySoundAndForget("create");
			
			err_comets_p2[err_goNum_p2] = (GameObject)Instantiate(comet,randomV3inPivot("p2"), Quaternion.identity);
			err_comets_p2[err_goNum_p2].name="wrong_p2";
			err_comets_p2[err_goNum_p2].tag="p2";
			
			float size=randomScaleF();
			err_comets_p2[err_goNum_p2].transform.localScale=new Vector3(size,size,0);
			
			err_goNum_p2 ++;
			ball_amount_p2++;
			
			exam_ball_amount();
		}
		
		
	}
	
	private void createRightBubble_p2(){
		if(goNum_p2 < max_comet_num && is_run && !die_p2){
			MasterAudio.PlaySoundAndForget("create");
			
			comets_p2[goNum_p2] = (GameObject)Instantiate(comet,randomV3inPivot("p2"), Quaternion.identity);
			comets_p2[goNum_p2].name=(goNum_p2+1).ToString()+"_p2";
			comets_p2[goNum_p2].GetComponentInChildren<TextMesh>().text=(goNum_p2+1).ToString();
			comets_p2[goNum_p2].tag="p2";
			
			float size=randomScaleF();
			comets_p2[goNum_p2].transform.localScale=new Vector3(size,size,0);
			
			goNum_p2 ++;
			ball_amount_p2++;
			
			exam_ball_amount();
		}
		
	}

	/// <summary>
	/// Two-player bubbles are drawn smaller because each side has only its own area. Any player_num
	/// other than 1 or 2 gives a scale of 0.
	/// </summary>
	private float randomScaleF(){
		float s=0;
		switch(player_num){
		case 1:s=UnityEngine.Random.Range(0.3f, 0.5f);
			break;
		case 2:s=UnityEngine.Random.Range(0.28f, 0.36f);
			break;
		}

		return s;
	}

	public int player_num;//1 or 2
	/// <summary>
	/// pivots[0] and [1] are opposite corners of p1's spawn area; [2] and [3] are the corners of
	/// p2's.
	/// </summary>
	public GameObject[] pivots=new GameObject[4];
	
	/// <summary>
	/// Picks a random point inside the named player's rectangle at a fixed z of 1.4. An unknown
	/// name returns the origin.
	/// </summary>
	private Vector3 randomV3inPivot(string player_name){
		
		Vector3 v3=new Vector3(0,0,0);
		
		switch(player_name){
		case "p1":v3=new Vector3(UnityEngine.Random.Range(pivots[0].transform.position.x, pivots[1].transform.position.x),
		                         UnityEngine.Random.Range(pivots[0].transform.position.y, pivots[1].transform.position.y), 1.4f);
			break;
		case "p2":v3=new Vector3(UnityEngine.Random.Range(pivots[2].transform.position.x, pivots[3].transform.position.x),
		                         UnityEngine.Random.Range(pivots[2].transform.position.y, pivots[3].transform.position.y), 1.4f);
			break;
		}
		
		
		
		return v3;
	}
	
	//game finish 1. time up 2. ball amount max 1p mode  3. win&lose in 2p mode
	//special func
	private void exam_ball_amount(){
		switch(player_num)
		{
		case 1:if(ball_amount>=max_ball){
				Debug.Log ("fall ball- "+ball_amount);
				endGame();
				
			}
			break;
			
		case 2:if(ball_amount>=max_ball_2player){//uh~ exam speed too fast
				Debug.Log ("fall ball- "+ball_amount);
					die_p1=true;

					if(die_p2)
					{
						UI_wait.SetActive(true);
						endGame();
					}
					else
					{
						UI_wait.SetActive(true);
					}
			}
			if(ball_amount_p2>=max_ball_2player){//uh~ exam speed too fast
				Debug.Log ("fall ball- "+ball_amount);
					die_p2=true;
					
					if(die_p1)
					{
						UI_wait_p2.SetActive(true);
						endGame();
					}
					else
					{
						UI_wait_p2.SetActive(true);
					}
			}
			break;
		}
		
	}
	void trace(string something){
		Debug.Log (something);
	}
	
	/// <summary>
	/// Null-safe removal that adds a particle burst when particles are enabled.
	/// </summary>
	void destroy_item_effect(GameObject des){
		if(des!=null){
			if(system_config.is_particle_on){
			Instantiate(GO_destroy_p, des.transform.position, Quaternion.identity);
			}
			Destroy(des);
		
		}
	}
	
	/// <summary>
	/// Sets is_run to false and logs the two-player winner or a deuce; it shows no UI.
	/// </summary>
	void time_up(){
		is_run = false;
		if(the_score>the_score_p2)//p1 win 2p
		{
			trace("p1 win");
		}
		else if(the_score<the_score_p2)//p2 win 2p
		{
			trace("p2 win");
		}else{//DEUCE
			trace("deuce");
		}
		
	}
	
	/// <summary>
	/// Destroys p1's remaining bubbles and resets the time scale before reloading, because the time
	/// scale carries over into the next scene. The scene to load is chosen by player_num.
	/// </summary>
	void restart(){
				
		foreach(GameObject go in err_comets){
			if(go!=null){
				Destroy(go);
			}
		}
		foreach(GameObject go in comets){
			if(go!=null){
				Destroy(go);
			}
		}
		foreach(GameObject go in rainbows){
			if(go!=null){
				Destroy(go);
			}
		}
		Time.timeScale=1;
		if(player_num==1)
			Application.LoadLevel ("comet_clash");
		else
			Application.LoadLevel ("2player");
	}

	

	/// <summary>
	/// Toggles running state. Pausing freezes time and hides p1's bubbles, and resuming shows them
	/// again; when gameOver is set it restarts instead.
	/// </summary>
	void pause(){
		if(gameOver){
			restart();
		}else{
			is_run = !is_run;
			Debug.Log ("PAUSE");
			if(is_run){
				Time.timeScale=1;
				foreach(GameObject go in err_comets){
					if(go!=null){
						go.SetActive(true);
					}
				}
				foreach(GameObject go in comets){
					if(go!=null){
						go.SetActive(true);
					}
				}
			}else{
				Time.timeScale=0;
				foreach(GameObject go in err_comets){
					if(go!=null){
						go.SetActive(false);
					}
				}
				foreach(GameObject go in comets){
					if(go!=null){
						go.SetActive(false);
					}
				}
			}
		}
	}
	//UI
	int bar_active_index=0;
	/// <summary>
	/// Index of the next p2 combo-bar segment to light; cleanP2_combo advances it and resets it to
	/// 0 when the bar fills.
	/// </summary>
	int bar_active_index_p2=0;
	//UI
}
