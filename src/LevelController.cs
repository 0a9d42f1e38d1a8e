/*
 * Runs a level: it counts eggs every frame and ends the game when none are left, counts down to
 * the hares' release once StartTimer is called, and handles keys for time scale and reloading.
 * Release invokes releaseHaresEvent, sets the static genReleased flag and fortifies walking
 * tortoises. After release, HaresDone (or Slash) ends the level as a win. Once gameOver is set,
 * only Jump and R work, and they pick the next scene, the same scene or scene 0 depending on won.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Events;
using System.Text;

public class LevelController : MonoBehaviour {
	
	int eggsCount = 1;
	public int startEggs = 5;
	public HareGenerator hareGen;

	public TextMeshProUGUI eggsLabel;
	public TextMeshProUGUI eggsDescriberLabel;
	public UnityEvent releaseHaresEvent;
	int oldEggsCount;
	/// <summary>
	/// Defaults to 301 seconds, so the label first reads 5:00.
	/// </summary>
	public float hareTime = 5f * 60f + 1f;
	StringBuilder stringBuilder = new StringBuilder();

	bool gameOver;
	bool hareTimerStarted;
	float hareTimerStart;
	float hareTimerFinish;
	public TextMeshProUGUI hareTimeLabel;
	public static bool genReleased;
	public TextMeshProUGUI timeRateLabel;
	bool won;
	public UnityEvent haresDoneEvent;
	public int nextSceneIndex;
	public AudioSource genAudioSource;
	public TextMeshProUGUI victoryLine;
	public UnityEvent loadSceneEvent;
	public UnityEvent gameOverEvent;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1f;
		// The flag is static and so outlives a scene load, which is why each level resets it here.
		genReleased = false;
	}

	public void StartTimer() {
		hareTimerStart = Time.time;
		hareTimerFinish = hareTimerStart + hareTime;
		hareTimerStarted = true;
	}

	public void HaresDone() {
		// Once the game is over, a later call can't turn a loss into a win.
		if (gameOver) {
			return;
		}
		
		gameOver = true;
		won = true;
		Time.timeScale = 1f;
		victoryLine.text = "You saved " + eggsCount + "/" + startEggs + " eggs!";
		haresDoneEvent.Invoke();
	}

	void Update () {

		
		if (!gameOver) {
			if (Input.GetKeyDown(KeyCode.R)) {
				LoadLevel(SceneManager.GetActiveScene().buildIndex);
			}

			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				Time.timeScale = 1f;
				timeRateLabel.text = "NORMAL SPEED";
			} else if (Input.GetKeyDown(KeyCode.Alpha2)) {
				Time.timeScale = 2f;
				timeRateLabel.text = "2x SPEED";
			} else if (Input.GetKeyDown(KeyCode.Alpha3)) {
				Time.timeScale = 3f;
				timeRateLabel.text = "3x SPEED";
			} else if (Input.GetKeyDown(KeyCode.Alpha4)) {
				Time.timeScale = 4f;
				timeRateLabel.text = "4x SPEED";
			} else if (Input.GetKeyDown(KeyCode.Alpha5)) {
				Time.timeScale = 5f;
				timeRateLabel.text = "5x SPEED";
			}

			UpdateEggs();
			if (hareTimerStarted) {
				if (Input.GetKeyDown(KeyCode.Slash)) {
					// Pulling the finish to now makes the release below happen in this same frame.
					hareTimerFinish = Time.time;
				}

				float timeRemaining = hareTimerFinish - Time.time;
				if (timeRemaining <= 0f) {
					hareTimeLabel.gameObject.SetActive(false);
					hareTimerStarted = false;
					releaseHaresEvent.Invoke();
					hareTimerStarted = false;
					genReleased = true;
					genAudioSource.Play();
					Tortoise.FortifyAllWalkingTortoises();
				} else {
					// For example, 125.7 s floors to 125, which is 2 minutes and 5 seconds, shown
					// as 2:05.
					int seconds = Mathf.FloorToInt(timeRemaining);
					int minutes = seconds / 60;
					seconds -= minutes * 60;
					stringBuilder.Clear();
					stringBuilder.Append("HARES ARRIVE IN ");
					stringBuilder.Append(minutes.ToString());
					stringBuilder.Append(":");
					if (seconds < 10) {
						stringBuilder.Append("0");
					}
					stringBuilder.Append(seconds.ToString());
					hareTimeLabel.text = stringBuilder.ToString();
					stringBuilder.Clear();
				}
			} else {
				// Slash here, either before StartTimer or after release, ends the level as won.
				if (Input.GetKeyDown(KeyCode.Slash)) {
					HaresDone();
				}
			}
		} else {
			if (Input.GetButtonDown("Jump")) {
				if (won) {
					LoadLevel(nextSceneIndex);
				} else {
					LoadLevel(SceneManager.GetActiveScene().buildIndex);
				}
			}

			if (Input.GetKeyDown(KeyCode.R)) {
				if (won) {
					LoadLevel(SceneManager.GetActiveScene().buildIndex);
				} else {
					LoadLevel(0);
				}
			}
		}
	}

	void UpdateEggs() {
		// Count all eggs.
		eggsCount = Egg.allEggs.Count;
		// The labels are rewritten only when the count changes.
		if (eggsCount != oldEggsCount) {
			oldEggsCount = eggsCount;
			eggsLabel.text = eggsCount.ToString();
			if (eggsCount == 1) {
				eggsDescriberLabel.text = "Egg Left";
			} else {
				eggsDescriberLabel.text = "Eggs Left";
			}
		} 

		if (eggsCount == 0) {
			GameOver();
		}
	}

	void GameOver() {
		gameOver = true;
		// Deactivating the generator's object also stops its pending coroutines, including its end
		// event.
		hareGen.gameObject.SetActive(false);
		eggsLabel.text = "0";
		eggsLabel.color = Color.red;
		eggsDescriberLabel.text = "Eggs Left";
		Debug.Log("Game Over");
		gameOverEvent.Invoke();
	}

	public void LoadLevel(int sceneIndex) {
		// loadSceneEvent runs before the asynchronous load begins.
		loadSceneEvent.Invoke();
		SceneManager.LoadSceneAsync(sceneIndex);
	}

}
