using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part for one round: the boot scene, the native menu's pick, "GameScene" and the player's taps.
/// Usage: STAGE CAKES COMBO (defaults 1 50 0).
/// </summary>
public static class Program
{
	/// <summary>
	/// Builds the boot scene with the stage picked in the native menu, registers "GameScene" (the Hero with CAKES and
	/// COMBO, the end-round board, the countdown, the music and the GameSceneManager joined to them) and loads it.
	/// </summary>
	public static GameSceneManager LoadStage(string stage, int cakes, int combo)
	{
		GameSceneManager game = null;
		Host.levels["GameScene"] = () =>
		{
			GameObject hero = new GameObject("Hero");
			BasicInfoComponent info = hero.AddComponent<BasicInfoComponent>();
			info.mTotalCake = cakes;
			info.mcomboStreak = combo;
			GameObject board = new GameObject("EndRoundBoard");
			board.AddComponent<MeshRenderer>();
			board.AddComponent<EndRoundController>();
			GameObject countDown = new GameObject("CountDownTimer");
			countDown.AddComponent<GUIText>();
			AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
			music.clip = new AudioClip { length = 90.0f };
			music.Play();
			GameObject manager = new GameObject("GameSceneManager");
			manager.SetActive(false);
			game = manager.AddComponent<GameSceneManager>();
			game.endRoundBoard = board;
			game.Hero = hero;
			game.countDownTimer = countDown;
			manager.SetActive(true);
		};
		GameObject boot = new GameObject("SceneManager") { tag = "SceneManager" };
		boot.AddComponent<UnityGameController>().stage = stage;
		boot.AddComponent<SceneManager>();
		SceneManager.LoadGameScene("GameScene");
		return game;
	}

	/// <summary>
	/// One frame of 0.05 s, with mouse button 0 held down through it when tap is set.
	/// </summary>
	public static void Frame(bool tap = false)
	{
		Host.mouseDown = tap;
		Host.Frame(0.05f);
		Host.mouseDown = false;
	}

	public static int DropsShown(GameSceneManager game) => game.listDrops.Cast<GameObject>().Count(drop => drop.renderer.enabled);

	public static string BoardTexture(GameSceneManager game) => game.endRoundBoard.renderer.material.mainTexture?.name;

	/// <summary>
	/// The scene's music, the first AudioSource that "GameScene" builds.
	/// </summary>
	public static AudioSource Music => (AudioSource)UnityEngine.Object.FindObjectsOfType(typeof(AudioSource))[0];

	public static void Main(string[] args)
	{
		GameSceneManager game = LoadStage(args.Length > 0 ? args[0] : "1", args.Length > 1 ? int.Parse(args[1]) : 50, args.Length > 2 ? int.Parse(args[2]) : 0);
		AudioSource music = Music;
		Console.WriteLine($"background layers: {game.listLayerTransform.Count}, board: {BoardTexture(game)}");
		GUIText countDown = game.countDownTimer.GetComponent<GUIText>();
		string shown = null;
		bool paused = false;
		Frame(true);
		while (game.gameState != GameState.EndRound)
		{
			Frame();
			if (countDown && countDown.text != shown)
				Console.WriteLine("countdown: " + (shown = countDown.text));
			if (!paused && game.gameState == GameState.Playing && game.mElapsedTime >= 10.0f)
			{
				paused = true;
				game.PauseGame();
				float pausedAt = Time.time;
				for (int i = 0; i < 100; i++)
					Frame();
				Console.WriteLine($"paused 5 s: game time {pausedAt} -> {Time.time}, music playing: {music.isPlaying}, drops shown: {DropsShown(game)}");
				game.ContinueGame();
				Console.WriteLine($"continued: music playing: {music.isPlaying}");
			}
		}
		Frame(true);
		Console.WriteLine($"state: {game.gameState}, drops shown: {DropsShown(game)}, board: {BoardTexture(game)}");
		Console.WriteLine($"UIBinding: screen {UIBinding.screen}, stage cleared {UIBinding.stageCleared}, cake {UIBinding.cake}, coin {UIBinding.coin}, time played {UIBinding.totalTimePlayed}");
	}
}
