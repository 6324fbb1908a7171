/*
 * Sets up the level-select screen from saved progress and starts a chosen level. Start reads the
 * shared PlayerPrefs keys. UpdateStars then gives each button either a locked look, an empty-star
 * look for the next level to play, or the saved star count for a finished level. LoadGame stores
 * the picked level under "pclevel" before opening scene 2, where gGame reads it.
 */
using UnityEngine;

public class gLevels : MonoBehaviour {
	
	// levels stats
	int p_currentLevel = 1;
	int p_endedLevel;
	int p_maxLevel = 6;
	
	//player stats
	int p_Score;
	int p_Money;
	
	// sprites
	public Sprite blocked;
	public Sprite[] star;
	
	//gameobjects
	public GameObject[] btn;
	public GameObject load;

	// Use this for initialization
	void Start () 
	{
		
		LoadPlayerData();
		
		Debug.Log("Ended levels: ");
		Debug.Log(p_endedLevel);
		UpdateStars(p_maxLevel);
	}
	
	/// <summary>
	/// Button i stands for level i+1. With p_endedLevel 2, buttons 0 and 1 show the saved stars for
	/// levels 1 and 2, button 2 shows star[0], and buttons 3 to 5 are locked. btn needs at least n
	/// entries and star at least five.
	/// </summary>
	void UpdateStars(int n)
	{
		// update stars
		for (int i=0; i<n; ++i) {

			if(i > p_endedLevel || i+1 > p_maxLevel)
			{
				// Locked buttons use star[4] and hide their label; stored ratings index star[0] to
				// star[3].
				btn[i].transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[4]; // BLIND
				btn[i].transform.FindChild("Text").gameObject.SetActive(false);
				
				btn[i].GetComponent<UnityEngine.UI.Image>().sprite = blocked;
			}
			else if(i == p_endedLevel)
			{				
				btn[i].transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[0];
			}
			else
			{
				int stars = 0;
				string lvl = "lvl" + (i+1).ToString();
				
				if (PlayerPrefs.HasKey (lvl)) {
					stars = PlayerPrefs.GetInt (lvl);
				}
				// A saved value outside 0 to 3 leaves the button's image unchanged.
				if(stars >= 0 && stars < 4)
					btn[i].transform.FindChild("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[stars];
			}
			
		}
	}

	/// <summary>
	/// id is a 1-based level number. It must be at most one past the furthest finished level and no
	/// more than p_maxLevel, so with p_endedLevel 2 only ids 1 to 3 start a level; other ids do
	/// nothing.
	/// </summary>
	public void LoadGame(int id)
	{
		if(id <= p_endedLevel+1 && id <= p_maxLevel)
		{
			p_currentLevel = id;
			// Writes the new pclevel along with the other loaded values, unchanged.
			SavePlayerData();
			
			load.SetActive (true);
			Application.LoadLevel(2);
		}
	}

	public void LoadMenu()
	{
		Application.LoadLevel(0);
	}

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
	
	void SavePlayerData() {
		
		PlayerPrefs.SetInt("pclevel",p_currentLevel);
		PlayerPrefs.SetInt("pelevel",p_endedLevel);
		PlayerPrefs.SetInt("pscore",p_Score);
		PlayerPrefs.SetInt("pmoney",p_Money);
		PlayerPrefs.Save ();
	}

}
