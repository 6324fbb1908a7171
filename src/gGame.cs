/*
 * Runs one timed level. A countdown from 10000 seconds calls Lose at zero, while AddScore calls
 * Win once the score reaches twice the level number. Start loads saved progress, sets the targets,
 * may pause for the tutorial, then draws the score label. Win rates the remaining time in stars,
 * keeps each level's best rating and saves progress. Both outcomes swap the visible screens and
 * pause by setting Time.timeScale to 0. It shares the pclevel, pelevel, pscore and pmoney
 * PlayerPrefs keys with gLevels.
 */
using UnityEngine;

public class gGame : MonoBehaviour {
	// skcript for game screen

	//screen gameobjects
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;
	public GameObject screenTut;
	public GameObject textScore;
	public GameObject textTime;
	
	// levels stats
	int p_currentLevel = 1;
	int p_endedLevel;
	int p_maxLevel = 6; // max avaliable levels

	//player stats
	public int p_Score;
	/// <summary>
	/// The score target, set in Start to twice the level: level 3 needs 6.
	/// </summary>
	int p_ScoreNeed;
	int p_Money;
	public int p_Time;
	int p_TimeNeed;
	int p_levelStars;
	/// <summary>
	/// Remaining seconds, counted down by TimerUpd; p_Time holds its whole-second part.
	/// </summary>
	float myTimer;

	//sys
	bool pause;
	/// <summary>
	/// Set once the timer reaches zero, so Lose runs only once.
	/// </summary>
	bool lvlEnder;
	Transform pppoint;
	
	// Use this for initialization
	void Start () 
	{
		// load menu
		LoadPlayerData();

		//game stats
		p_Score = 0; 
		// p_Score was just reset to 0, replacing any loaded pscore, so each run counts from zero
		// and Win saves that run's score.
		p_ScoreNeed = p_currentLevel * 2;
		p_TimeNeed = 10000;		
		
		myTimer = p_TimeNeed;

		Debug.Log ("p_currentLevel@" + p_currentLevel);

		// tutorial setup
		Tutorial();

		// score set
		AddScore(0);

	}

	/// <summary>
	/// Shows the tutorial screen, paused, on the first run and while the stored counter is above
	/// zero. The first run stores 4 and the next four runs count it down to 0, so the tutorial
	/// appears five times in all.
	/// </summary>
	void Tutorial()
	{
		// tutorial show
		if(PlayerPrefs.HasKey("tutorial"))
		{
			int tutorialsLeft = PlayerPrefs.GetInt("tutorial");
			if(tutorialsLeft > 0)
			{
				tutorialsLeft--;
				PlayerPrefs.SetInt("tutorial", tutorialsLeft);
				
				// The timer stays frozen until something calls SetPause(false).
				SetPause(true);
				screenTut.SetActive(true);
				Debug.Log("Tutorial ON");


			}
		}
		else
		{
			PlayerPrefs.SetInt("tutorial", 4);
			
			SetPause(true);
			screenTut.SetActive(true);
			Debug.Log("Tutorial ON");

		}

	}

	void Update () {
		if(!pause)
		{
			TimerUpd();
		}
	}

	void TimerUpd()
	{
		myTimer -= Time.deltaTime;

		if(myTimer <=0)
		{
			myTimer = 0;
			if(!lvlEnder)
			{
				// lose game
				Lose();
				lvlEnder = true; // sets end to make single oneceled use
			}
		}



		// Refreshes p_Time and the label only every fifth frame, so Win may rate a p_Time that is
		// up to four frames old. Example: myTimer 9912.5 gives p_Time 9912, hund 50 and the text
		// "Time: 9912:50".
		if(Time.frameCount % 5 == 0)
		{
			p_Time =  (int)myTimer;
            int hund = (int)((myTimer % 1) * 100);
			string sec = p_Time.ToString() + ":" + hund.ToString();  

			textTime.GetComponent<UnityEngine.UI.Text>().text = "Time: " + sec; 
		}
		
	}

	public int GetLevel()
	{
		return p_currentLevel;
	}	
	
	/// <summary>
	/// Adds to the score, redraws the label and calls Win once the target is met. Passing 0 only
	/// refreshes the label unless the score already meets the target.
	/// </summary>
	public void AddScore(int score)
	{
		p_Score += score;
		textScore.GetComponent<UnityEngine.UI.Text>().text = "Score: " + p_Score.ToString() + "/" + p_ScoreNeed.ToString(); 
		if(p_Score >= p_ScoreNeed)
		{
			Win();		
		}
	}
	
	/// <summary>
	/// Clearing the pause first matters because Time.timeScale persists across scene loads; both
	/// menu loaders open scene index 1.
	/// </summary>
	public void LoadMenu()
	{
		SetPause(false);
		Application.LoadLevel(1);
	}
	public void LoadLevelsMenu() {
		SetPause(false);
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Opens scene index 2, the same scene that gLevels.LoadGame opens.
	/// </summary>
	public void ReloadLevel()
	{
		SetPause(false);
		Time.timeScale = 1;
		Application.LoadLevel(2);
	}
	
	public void Win()
	{
		Debug.Log("Finished level:");
		// p_endedLevel only grows, so replaying an earlier level keeps the furthest finished
		// level.
		if(p_currentLevel > p_endedLevel) {
			p_endedLevel = p_currentLevel;
		}
		Debug.Log(p_currentLevel);

		// Stars come from the remaining whole seconds: p_Time 9930 gives 3, 9900 gives 2, 9850
		// gives 1, and 9800 or less gives 0.
		if (p_Time > 9920) {
			p_levelStars = 3;
		} else if (p_Time > 9870) {
			p_levelStars = 2;
		} else if (p_Time > 9800) {
			p_levelStars = 1;
		} else {
			p_levelStars = 0;
		}

        SetLevelStar(p_levelStars);

		// Runs after SetLevelStar, so PlayerPrefs.Save also flushes the star key.
		SavePlayerData();
		
		screenWin.SetActive(true);
		screenPause.SetActive(false);
		screenGame.SetActive(false);
		
		SetPause(true);
	}
	
	public void Lose()
	{
		Debug.Log("losed level:");
		Debug.Log(p_currentLevel);
		
		screenWin.SetActive(false);
		screenPause.SetActive(false);
		screenGame.SetActive(false);
		screenLose.SetActive(true);
		
		SetPause(true);
	}
	
	/// <summary>
	/// The pause flag and Time.timeScale move together: true sets the scale to 0 and false sets it
	/// to 1, replacing any other scale in use.
	/// </summary>
	public void SetPause(bool state)
	{
		pause = state;
		
		if(pause)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	public bool isPaused()
	{
		
		return pause;
	}
	
	//save shit
	
	int GetLevelStar() {
		// Returns the saved stars for the current level from the key "lvl" plus the level number,
		// or 0 if none is saved.
		int stars = 0;
		string lvl = "lvl" + p_currentLevel.ToString();

		if (PlayerPrefs.HasKey (lvl)) {
			stars = PlayerPrefs.GetInt (lvl);
		}

		return stars;
	}
	
	/// <summary>
	/// Stores stars only when no value exists or the new value is higher, so a level's best rating
	/// never drops.
	/// </summary>
	void SetLevelStar(int stars)
	{
		int intStars = 0;
		
		string lvl = "lvl" + p_currentLevel.ToString();
		
		if (PlayerPrefs.HasKey (lvl)) {
			intStars = PlayerPrefs.GetInt(lvl);
			if (intStars < stars) {
				PlayerPrefs.SetInt (lvl, stars);
				Debug.Log("saved stars: ");
				Debug.Log(stars);
			}
		} else {
			PlayerPrefs.SetInt (lvl, stars);
			Debug.Log("saved stars: ");
			Debug.Log(stars);
		}
	}
	
	/// <summary>
	/// Each field keeps its initial value when its key is absent, as on a first run.
	/// </summary>
	void LoadPlayerData() {
		if (PlayerPrefs.HasKey ("pclevel")) {
			p_currentLevel = PlayerPrefs.GetInt("pclevel");
		}
		if (PlayerPrefs.HasKey ("pelevel")) {
			p_endedLevel = PlayerPrefs.GetInt("pelevel");
		}
		if (PlayerPrefs.HasKey ("pscore")) {
			p_Score = PlayerPrefs.GetInt("pscore");
		}
		if (PlayerPrefs.HasKey ("pmoney")) {
			p_Money = PlayerPrefs.GetInt("pmoney");
		}
	}
	
	/// <summary>
	/// Writes all four progress keys and flushes them to storage.
	/// </summary>
	void SavePlayerData() {

		PlayerPrefs.SetInt("pclevel",p_currentLevel);
		PlayerPrefs.SetInt("pelevel",p_endedLevel);
		PlayerPrefs.SetInt("pscore",p_Score);
		PlayerPrefs.SetInt("pmoney",p_Money);
		PlayerPrefs.Save ();
	}
}
