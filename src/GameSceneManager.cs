/*
 * Runs one round of a falling-drop game scene: on wake it reads the stage from the scene
 * controller, sets that stage's time limit, mission targets, reward and background layers, and
 * builds a hidden pool of drop objects. The state moves from StartGame to WillBeginRound to
 * Playing, and the public methods lead on to Pause, EndRound and GameOver. A mouse press starts a
 * count-down that begins the round. While Playing, Update tracks time and the Hero's mission
 * totals, and a coroutine keeps dropping pooled objects. When time runs out, the end board's
 * callback leads to the next level or the game over screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSceneManager : MonoBehaviour
{	
	/// <summary>
	/// Horizontal range, in world units, for a drop's random spawn position.
	/// </summary>
	private const float minX=-6.0f,maxX=6.0f;	
	private const int numberOfObjectPerType = 5;
	
	/// <summary>
	/// Static, so handlers registered here are shared by every instance; RestartGame raises it only
	/// when it is not null.
	/// </summary>
	public static RestartGameEvent RestartGameEvent;
	public GameObject endRoundBoard;
	public GameObject Hero;
	public GameObject countDownTimer;
	public ArrayList listDrops;
	public UnityGameController unityGameScript;
	
	private GameObject sceneManager;
	private ArrayList listLayers;	
	public ArrayList listLayerTransform;	
	public int missionCake;
	public int missionCombo;
	public float dropRate = 1.0f;
		
	/// <summary>
	/// Count-down start value; StartCountDown shows 3, 2 and 1, then begins the round when it
	/// reaches 0.
	/// </summary>
	private float counter = 3.0f;
	/// <summary>
	/// Round length in seconds; createMainBG overwrites it for stages 1 to 4, so 60 stays only for
	/// any other stage.
	/// </summary>
	private float mTimeLimit = 60.0f;
	private int rewardCoin;
	private Texture missionBoard;
	private string currentStage;
	
	/// <summary>
	/// Time.time taken at BeginRound or RestartGame; elapsed and remaining time are measured from
	/// it.
	/// </summary>
	private float mTimeStarted;
	
	/// <summary>
	/// Set by CheckMissionStatus and not cleared anywhere in this class.
	/// </summary>
	private bool isMissionCompleted;
	
	public GameState gameState {get; private set;}
	public float mElapsedTime { get; private set;}	
	public float mRemainingTime	{ get; private set;}
		
	private void Awake()
	{
		// Needs an object tagged SceneManager that holds a UnityGameController; its stage value
		// drives createMainBG.
		GameObject controller = GameObject.FindGameObjectWithTag("SceneManager");
		unityGameScript = controller.GetComponent<UnityGameController>();
		Initialize();
	}
	
	private void Initialize()
	{		
		// The lists must exist before the create methods below add to them.
		listDrops = new ArrayList();		
		listLayers = new ArrayList();		
		listLayerTransform = new ArrayList();
		createMainBG();
		createHero();
		
		// The pool holds 1 coin, 8 chocolate, 8 strawberry, 3 bombs and 1 pill, 21 objects;
		// startGameDrop picks by index uniformly, so a bomb is chosen 3 times in 21.
		createCoinDrops();
		createChocoDrops();
		createStrawberryDrops();		
		createBombDrops();		
		createPillDrops();		
		
		Debug.Log("INITIALIZING Game scene");		
		dropRate = 1.0f;
		gameState = GameState.StartGame;
	
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if (gameState == GameState.Playing)
		{			
			// Time.time stops while timeScale is 0, so time spent paused is not counted after
			// ContinueGame.
			mElapsedTime = Time.time - mTimeStarted;
			mRemainingTime = mTimeLimit - mElapsedTime;
			CheckMissionStatus();
			// The mission is checked first, so a target reached on the last frame still counts
			// when EndRound reads isMissionCompleted.
			if (mRemainingTime <= 0) 
			{
				EndRound();
			}
		}	
		else if (gameState == GameState.StartGame && Input.GetMouseButton(0))
		{
			StartGame();
		}
	}		
	
	private IEnumerator startGameDrop()
	{	
		while (true)
		{
			if (gameState == GameState.Playing)
			{
				// The int overload of Random.Range excludes its max, so every pool index can be
				// chosen.
				int index = Random.Range(0,listDrops.Count);
				GameObject go = listDrops[index] as GameObject;
				// A visible drop is still in play, so this tick drops nothing rather than picking
				// again.
				if(!go.renderer.enabled)
				{
					float xPos = Random.Range(minX,maxX);
					go.transform.position = new Vector3(xPos,7.0f,-1.0f);						
					go.renderer.enabled = true;		
				}
			}			
			// With dropRate 1 there is one try per second, and 2 gives one every half second;
			// WaitForSeconds uses scaled time, so waiting halts during pause.
			yield return new WaitForSeconds(1.0f/dropRate);
		}
	}	

	#region Create game objects
	
	private void createMainBG()
	{
		currentStage = unityGameScript.stage;
		ArrayList layerNames = new ArrayList();
		// Any stage other than 1 to 4 leaves no layers, a null mission board, zero mission targets
		// and the default time limit.
		if (currentStage == "1")
		{
			mTimeLimit = 120.0f;
			missionCake = 50;
			missionCombo = -1;
			layerNames.Add("night_1");
			layerNames.Add("night_2");
			layerNames.Add("night_3");
			layerNames.Add("night_4");
			layerNames.Add("night_5");
			missionBoard = Resources.Load("Arts/Boards/board_mission1") as Texture;
			rewardCoin = 5;
		}
		else if (currentStage == "3")
		{
			mTimeLimit = 180.0f;
			missionCake = 100;
			missionCombo = 25;
			layerNames.Add("temple_1");
			layerNames.Add("temple_2");
			layerNames.Add("temple_3");
			missionBoard = Resources.Load("Arts/Boards/board_mission3") as Texture;
			rewardCoin = 1;
		}
		else if (currentStage == "2")
		{
			mTimeLimit = 60.0f;
			missionCake = -1;
			missionCombo = 20;
			layerNames.Add("warehouse_1");
			layerNames.Add("warehouse_2");
			missionBoard = Resources.Load("Arts/Boards/board_mission2") as Texture;
			rewardCoin = 15;
		}
		else if (currentStage == "4")
		{
			mTimeLimit = 360.0f;
			missionCake = 250;
			missionCombo = 40;
			layerNames.Add("castle_1");
			layerNames.Add("castle_2");
			layerNames.Add("castle_3");
			missionBoard = Resources.Load("Arts/Boards/board_mission4") as Texture;
			rewardCoin = 20;
		}
		endRoundBoard.renderer.material.mainTexture = missionBoard;
		int i=0;	
		// i walks the names forward while j counts down, so the first name gets the largest z
		// offset: for stage 1's five layers, night_1 gets +4 and night_5 gets +0.
		for (int j = layerNames.Count - 1; j >=0; j--)
		{
			string name = layerNames[i] as string;
			GameObject go = Resources.Load("Prefab/prefab_mainBG", typeof(GameObject)) as GameObject;
			go = Instantiate(go) as GameObject;						
			go.renderer.material.SetTexture("_MainTex", Resources.Load("Arts/Backgrounds/mainBG_" + name) as Texture);			
			go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y,go.transform.position.z+j);
			listLayers.Add(go);
			listLayerTransform.Add(go.transform);
			i++;
		}
	}
		
	private void createHero()
	{
	}
	
	private void createCoinDrops()
	{
		for (int i = 0; i < 1; i++)
		{
			GameObject go = Resources.Load("Prefab/prefab_coin", typeof(GameObject)) as GameObject;
			go = Instantiate(go) as GameObject;
			go.renderer.enabled = false;
			// Parented to this object, so EndRound's sweep of child MeshRenderers hides every
			// drop.
			go.transform.parent = gameObject.transform;
			listDrops.Add(go);
		}		
	}
	
	private void createChocoDrops()
	{
		for (int i = 0; i < 8; i++)
		{
			GameObject go = Resources.Load("Prefab/prefab_pieChoco", typeof(GameObject)) as GameObject;
			go = Instantiate(go) as GameObject;
			go.renderer.enabled = false;
			go.transform.parent = gameObject.transform;
			listDrops.Add(go);
		}		
	}	
	
	private void createStrawberryDrops()
	{
		for (int i = 0; i < 8; i++)
		{
			GameObject go = Resources.Load("Prefab/prefab_pieStrawberry", typeof(GameObject)) as GameObject;
			go = Instantiate(go) as GameObject;
			go.renderer.enabled = false;
			go.transform.parent = gameObject.transform;
			listDrops.Add(go);
		}		
	}	
	
	private void createBombDrops()
	{
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Resources.Load("Prefab/prefab_bomb", typeof(GameObject)) as GameObject;
			go = Instantiate(go) as GameObject;
			go.renderer.enabled = false;
			go.transform.parent = gameObject.transform;
			listDrops.Add(go);
		}		
	}		
	
	private void createPillDrops()
	{
		for (int i = 0; i < 1; i++)
		{
			GameObject go = Resources.Load("Prefab/prefab_pill", typeof(GameObject)) as GameObject;
			go = Instantiate(go) as GameObject;
			go.renderer.enabled = false;
			go.transform.parent = gameObject.transform;
			listDrops.Add(go);
		}		
	}	
	
	#endregion
	
	#region FSM methods
	
	public void StartGame()
	{
		if (gameState == GameState.StartGame)
		{
			endRoundBoard.renderer.material.mainTexture = missionBoard;
			EndRoundController endRoundCtl = endRoundBoard.GetComponent<EndRoundController>();
			endRoundCtl.HideBoard();			
			
			// Leaving StartGame at once keeps Update from calling this again while the button is
			// still held.
			gameState = GameState.WillBeginRound;		
			Invoke("StartCountDown",0.01f);
		}
	}
		
	private void StartCountDown()
	{
		// From 3, calls show 3, 2 and 1 a second apart and the fourth finds 0, so the round begins
		// about three seconds after the first call.
		if (counter <= 0)
		{
			BeginRound();
			Destroy(countDownTimer);
		}
		else 
		{
			GUIText guiTxt = countDownTimer.GetComponent<GUIText>();
	        guiTxt.text = string.Format("{0}",counter);
			counter--;

			Invoke("StartCountDown",1.0f);
		}
	}
	
	public void BeginRound()
	{
		Debug.Log("Begin Round");
		mTimeStarted = Time.time;
		
		GameObject showMsgBoard = Resources.Load("Prefab/prefab_popupBoard", typeof(GameObject)) as GameObject;
		showMsgBoard = Instantiate(showMsgBoard,showMsgBoard.transform.position,Quaternion.identity) as GameObject;
		// Parented here so EndRound also hides this popup.
		showMsgBoard.transform.parent = gameObject.transform;
		
		showMsgBoard.renderer.material.SetTexture("_MainTex", Resources.Load("Arts/Boards/board_missionStart") as Texture);
		showMsgBoard.AddComponent<AnimationFade>();
		AnimationFade an = showMsgBoard.GetComponent<AnimationFade>();
		an.StartAnimate();
		
		// StartCoroutine runs the loop until its first yield while the state is not yet Playing,
		// so the first drop waits one full interval. The loop lasts as long as this component,
		// dropping only while Playing.
		StartCoroutine(startGameDrop());
		// The coroutine started above is never stopped here, so after RestartGame it drops objects
		// again.
		gameState = GameState.Playing;
	}
		
	public void PauseGame()
	{
		if (gameState == GameState.Playing)
		{
			Debug.Log("PAUSE GAME");
			// A timeScale of 0 also freezes Time.time, pending Invoke calls and WaitForSeconds
			// until ContinueGame sets it back to 1.
			Time.timeScale = 0.0f;
			SoundManager.PauseAllSound();
			gameState = GameState.Pause;
			
			endRoundBoard.renderer.material.mainTexture = missionBoard;
			// Update board again before showing
			EndRoundController endRoundCtl = endRoundBoard.GetComponent<EndRoundController>();
			endRoundCtl.ShowBoard();
		}
	}
	
	public void ContinueGame()
	{
		if (gameState == GameState.Pause)
		{
			Debug.Log("CONTINUE GAME");
			Time.timeScale = 1.0f;
			SoundManager.PlayAllSound();
			gameState = GameState.Playing;
			
			endRoundBoard.renderer.material.mainTexture = missionBoard;
			EndRoundController endRoundCtl = endRoundBoard.GetComponent<EndRoundController>();
			endRoundCtl.HideBoard();
		}
	}
	
	public void EndRound()
	{
		// Only a round that is Playing or paused can end, so repeated calls do nothing.
		if (gameState == GameState.Playing || gameState == GameState.Pause)
		{
			Debug.Log("END ROUND");
			gameState = GameState.EndRound;
			
			// Background layers are not children of this object, so they stay visible while drops
			// and popups are hidden.
			MeshRenderer[] meshRenders = gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mesh in meshRenders)
			{
				mesh.enabled = false;
			}
			
			EndRoundController endRoundCtl = endRoundBoard.GetComponent<EndRoundController>();
			BasicInfoComponent basicInfo = Hero.GetComponent<BasicInfoComponent>();
			
			// Time ran out, so the mission flag decides the board; the else branch is a round
			// ended with time left.
			if (mRemainingTime <= 0)
			{
				if (isMissionCompleted)
				{
					basicInfo.AddCoin(rewardCoin);
					endRoundBoard.renderer.material.SetTexture("_MainTex", Resources.Load("Arts/Boards/board_levelCleared") as Texture);
					endRoundCtl.callback = NextLevel;
					UIBinding.setStageCleared(currentStage);
				} 
				else 
				{
					endRoundBoard.renderer.material.SetTexture("_MainTex", Resources.Load("Arts/Boards/board_gameOver") as Texture);
					endRoundCtl.callback = GameOver;
				}				
				endRoundCtl.enabled = true;
				endRoundCtl.ShowBoard();
				SaveData();
				
			}
			else 
			{
				// An early end saves totals only when the Hero has no lives left.
				if (basicInfo.mLife == 0)
				{
					SaveData();
				}
				
				endRoundBoard.renderer.material.SetTexture("_MainTex", Resources.Load("Arts/Boards/board_gameOver") as Texture);				
				endRoundCtl.enabled = true;				
				endRoundCtl.callback= GameOver;				
				endRoundCtl.ShowBoard();
			}
			
		}
	}
	
	private void NextLevel()
	{
		UIBinding.activateUIWithController("SplashScreen_3");
	}
	
	private void GameOver()
	{
		Debug.Log("GAME OVER");
		// Reached as the end board's callback; the guard keeps it to a round that has ended.
		if (gameState == GameState.EndRound)
		{
			gameState = GameState.GameOver;
			UIBinding.activateUIWithController("SplashScreen_2");
		}
	}
	
	public void RestartGame()
	{	
		Debug.Log("RESTART OVER");
		// Only a finished game restarts; the timer is reset and listeners are raised to reset
		// their own parts.
		if (gameState == GameState.GameOver)
		{			
			Time.timeScale = 1.0f;
			mTimeStarted = Time.time;
			gameState = GameState.Playing;
			if (RestartGameEvent != null)
			{
				RestartGameEvent();
			}
		}
	}	
	
	private void SaveData()
	{
		BasicInfoComponent basicInfo = Hero.GetComponent<BasicInfoComponent>();
		UIBinding.setCake(basicInfo.mTotalCake);
		UIBinding.setCoin(basicInfo.mTotalCoin);
		// Saves the elapsed time of this round only.
		UIBinding.setTotalTimePlayed(mElapsedTime);
	}
	
	
	private void CheckMissionStatus()
	{
		BasicInfoComponent basicInfo = Hero.GetComponent<BasicInfoComponent>();
		// Both targets must be met; a -1 target, such as stage 2's cake count, is met by any total
		// of 0 or more.
		if(basicInfo.mTotalCake >= missionCake && basicInfo.mcomboStreak >= missionCombo)
		{
			isMissionCompleted = true;
		}		
	}
	
	#endregion
	
	#region Clean up functions
	
	private void OnDestroy()
	{
		
	}	
	
	#endregion
	
}
