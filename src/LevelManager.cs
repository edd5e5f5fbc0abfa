/*
 * Holds one level's state and HUD: coins, hearts, a countdown clock, and the gameLosed and
 * gameCompleted flags that trigger objects in the scene set. Each frame Update shows the control
 * hint matching the player's move flags and ticks the clock while neither flag is set. It calls
 * Die at zero health and Win once gameCompleted is set. Die and Win stop the level music, show
 * their menu with the coin total and deactivate the player; Die plays the electric sound when
 * electrified is set and the game-over music otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

	public PlayerController thePlayer;

	public GameObject gameOverMenu;
	public GameObject gameCompletedUI;
	public bool gameCompleted;
	public bool gameLosed;
	/// <summary>
	/// Keeps the defeat sound to one play, since Die can run on every frame once the level is lost.
	/// </summary>
	private bool controlGameOverMusic;

	public GameObject controlOneUI;
	public GameObject controlTwoUI;
	public GameObject controlThreeUI;
	public GameObject controlFourUI;

	public int coinCount;
	public Text coinText;
	public Text coinTextGameOver;
	public Text coinTextGameCompleted;

	/// <summary>
	/// Indexed by healthCount, so it needs maxhealth+1 sprites, with index 0 for no health.
	/// </summary>
	public Sprite[] HeartSprites;
	public Image HearthUI;
	public int maxhealth;
	public int healthCount;
	public float timeleft = 120f;
	public Text timeText;
	public bool electrified;

	public AudioSource coinSound;
	public AudioSource heartSound;
	public AudioSource bombSound;
	public AudioSource electricSound;
	public AudioSource levelMusic;
	public AudioSource gameOverMusic;
	public AudioSource gameCompletedSound;

	// Use this for initialization
	void Start () {
		thePlayer = FindObjectOfType<PlayerController>();
		gameOverMenu.SetActive(false);
		gameCompletedUI.SetActive(false);

		coinText.text = "" + coinCount;

		healthCount = maxhealth;
		UpdateHeart();

		controlGameOverMusic=false;

		timeText.text = "Tiempo: " + timeleft+" s";
		
		electrified=false;
		gameCompleted=false;
	}
	
	// Update is called once per frame
	void Update () {
		UIControls();
		if(!gameCompleted && !gameLosed) CountTime();
		// While health is zero, this calls Die again on every frame.
		if (healthCount <= 0){
			healthCount = 0;
			gameLosed=true;
			Die();
		}
		if (gameCompleted){
			Win();
		}
	}

	public void CountTime()
	{
		timeleft -= Time.deltaTime;
		timeText.text = "Tiempo: " + (Mathf.Round(timeleft)) + " s";
		// Running out of time calls Die without setting gameLosed, so the clock keeps calling it
		// each frame.
		if(timeleft <= 0)
		{
			timeleft = 0;
			timeText.text = "Tiempo: " + (Mathf.Round(timeleft)) + " s";
			Die();
		}
	}

	public void UIControls(){
		// If several move flags are true, the last one checked wins, since each block hides the
		// other three panels.
		if (thePlayer.moveOne == true){
			controlOneUI.SetActive(true);
			controlTwoUI.SetActive(false);
			controlThreeUI.SetActive(false);
			controlFourUI.SetActive(false);
		}
		if (thePlayer.moveTwo == true){
			controlTwoUI.SetActive(true);
			controlOneUI.SetActive(false);
			controlThreeUI.SetActive(false);
			controlFourUI.SetActive(false);
		}
		if (thePlayer.moveThree == true){
			controlThreeUI.SetActive(true);
			controlOneUI.SetActive(false);
			controlTwoUI.SetActive(false);
			controlFourUI.SetActive(false);
		}
		if (thePlayer.moveFour == true){
			controlFourUI.SetActive(true);
			controlOneUI.SetActive(false);
			controlTwoUI.SetActive(false);
			controlThreeUI.SetActive(false);
		}
	}

	public void AddCoins(int coinsToAdd){
		coinCount+=coinsToAdd;
		coinText.text = "" + coinCount;
		coinSound.Play();
	}

	public void AddLivePlayer(int liveToGive){
		healthCount += liveToGive;
		// Healing stops at maxhealth, which keeps the heart sprite index in range.
		if(healthCount>maxhealth) healthCount=maxhealth;
		heartSound.Play();
		UpdateHeart();
	}

	public void HurtPlayer (int damageToTake) {
		healthCount-=damageToTake;
		// Clamped at 0 so UpdateHeart never indexes below the first sprite.
		if(healthCount<0) healthCount=0;
		bombSound.Play();
		UpdateHeart();
	}

	public void UpdateHeart () {
		HearthUI.sprite=HeartSprites[healthCount];
	}

	public void Die () {
		levelMusic.Stop();
		// ElectrifyPlayer sets electrified before it hurts the player, which picks the electric
		// sound here.
		if (electrified==true && controlGameOverMusic==false){
			electricSound.Play();
			controlGameOverMusic = true;
		}
		if (electrified==false && controlGameOverMusic==false){
			gameOverMusic.Play();
			controlGameOverMusic = true;
		}

		coinTextGameOver.text = "" + coinCount;
		gameOverMenu.gameObject.SetActive(true);
		thePlayer.gameObject.SetActive(false);
	}

	public void Win () {
		levelMusic.Stop();

		coinTextGameCompleted.text = "" + coinCount;
		gameCompletedUI.gameObject.SetActive(true);
		thePlayer.gameObject.SetActive(false);
	}

	public void LoadScene (string sceneName) {
		SceneManager.LoadScene(sceneName);
	}

}
