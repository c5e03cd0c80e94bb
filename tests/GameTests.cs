/*
 * Drives GameScene through Program.LoadStage and Program.Frame and checks what it leaves in the
 * scene, in Time and in UIBinding. Load resets the static Host world and UIBinding first, Play
 * carries a loaded stage through the tap and the countdown into play, and each test then steps
 * 0.05 s frames and asserts on state. Host and UIBinding are static and shared by every test, so
 * the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// UIBinding keeps values between tests. Setting cake to -1 lets a test tell that no cake total
	/// was handed over, as the early-end test checks.
	/// </summary>
	private static GameSceneManager Load(string stage, int cakes = 0, int combo = 0)
	{
		Host.Reset();
		UIBinding.screen = UIBinding.stageCleared = null;
		UIBinding.cake = -1;
		return Program.LoadStage(stage, cakes, combo);
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Program.Frame();
	}

	/// <summary>
	/// The tap starts the countdown, the loop waits for Playing, and one more frame moves into
	/// play.
	/// </summary>
	private static GameSceneManager Play(string stage, int cakes = 0, int combo = 0)
	{
		GameSceneManager game = Load(stage, cakes, combo);
		Program.Frame(true);
		while (game.gameState != GameState.Playing)
			Program.Frame();
		Program.Frame();
		return game;
	}

	[Fact]
	public void BootOpensTheMenuAndSurvivesLoadingTheGameScene()
	{
		Load("1");
		Assert.Equal("SplashScreen_1", UIBinding.screen);
		Assert.NotNull(GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>());
	}

	[Fact]
	public void KnownStageGetsLayersMissionAndPoolUnknownStageKeepsDefaults()
	{
		GameSceneManager game = Load("3");
		Transform[] layers = game.listLayerTransform.Cast<Transform>().ToArray();
		// Each entry is a layer's texture name without its path, then its z. For example,
		// "temple_1@2" is temple_1 at z 2.
		Assert.Equal(new[] { "temple_1@2", "temple_2@1", "temple_3@0" }, layers.Select(t => t.renderer.material.mainTexture.name.Replace("Arts/Backgrounds/mainBG_", "") + "@" + t.position.z));
		Assert.Equal("Arts/Boards/board_mission3", Program.BoardTexture(game));
		Assert.Equal((100, 25), (game.missionCake, game.missionCombo));
		GameObject[] drops = game.listDrops.Cast<GameObject>().ToArray();
		// The pool holds 21 drops, counted by name without "(Clone)": 1 coin, 8 choco, 8
		// strawberry, 3 bomb and 1 pill.
		Assert.Equal("prefab_coin1 prefab_pieChoco8 prefab_pieStrawberry8 prefab_bomb3 prefab_pill1", string.Join(" ", drops.GroupBy(d => d.name).Select(g => g.Key.Replace("(Clone)", "") + g.Count())));
		Assert.All(drops, d => Assert.True(!d.renderer.enabled && d.transform.parent == game.transform));

		// An unknown stage such as "7" keeps no layers and no board texture.
		game = Load("7");
		Assert.Empty(game.listLayerTransform);
		Assert.Null(Program.BoardTexture(game));
	}

	[Fact]
	public void TapCountsDownThenPlaysAndFadesThePopupBoard()
	{
		GameSceneManager game = Load("1");
		GUIText countDown = game.countDownTimer.GetComponent<GUIText>();
		Program.Frame(true);
		Assert.False(game.endRoundBoard.renderer.enabled);
		List<string> seen = new List<string>();
		while (game.gameState != GameState.Playing)
		{
			Program.Frame();
			// A text is recorded only when it differs from the part before '@' in the last entry,
			// so each countdown value appears once, with its rounded time.
			if (countDown.text != seen.LastOrDefault()?.Split('@')[0])
				seen.Add(countDown.text + "@" + Math.Round(Time.time));
		}
		seen.Add(game.gameState + "@" + Math.Round(Time.time));
		Assert.Equal(new[] { "3@0", "2@1", "1@2", "Playing@3" }, seen);
		// This goes through Object's bool operator, which is false once the timer object is
		// destroyed.
		Assert.False(game.countDownTimer);

		Renderer popup = game.gameObject.GetComponentsInChildren<MeshRenderer>().Single(r => r.gameObject.name == "prefab_popupBoard(Clone)");
		Assert.True(popup.enabled);
		Assert.Equal("Arts/Boards/board_missionStart", popup.material.mainTexture.name);
		// At 0.05 s a frame, 22 frames are 1.1 s.
		Frames(22);
		Assert.False(popup.enabled);
	}

	[Fact]
	public void DropsShowOnePooledDropEachTickOnlyWhilePlaying()
	{
		GameSceneManager game = Play("1");
		game.dropRate = 2.0f;
		// 18 frames are 0.9 s with nothing shown. Two more frames reach 1.0 s.
		Frames(18);
		Assert.Equal(0, Program.DropsShown(game));
		Frames(2);
		GameObject drop = game.listDrops.Cast<GameObject>().Single(d => d.renderer.enabled);
		Assert.Equal(7.0f, drop.transform.position.y);
		Assert.InRange(drop.transform.position.x, -6.0f, 6.0f);

		drop.renderer.enabled = false;
		Frames(8);
		Assert.Equal(0, Program.DropsShown(game));
		Frames(3);
		Assert.Equal(1, Program.DropsShown(game));

		foreach (GameObject shown in game.listDrops)
		{
			shown.renderer.enabled = true;
			shown.transform.position = new Vector3(0, 0, 0);
		}
		// Every drop is shown at y 0, and the check is that 20 frames (1 s) leave y at 0.
		Frames(20);
		Assert.All(game.listDrops.Cast<GameObject>(), d => Assert.Equal(0, d.transform.position.y));

		game.EndRound();
		Frames(40);
		Assert.Equal(0, Program.DropsShown(game));
	}

	[Fact]
	public void PauseStopsTimeAndSoundContinueResumesLongClips()
	{
		GameSceneManager game = Load("1");
		game.PauseGame();
		Assert.Equal((GameState.StartGame, 1.0f), (game.gameState, Time.timeScale));

		game = Play("1");
		AudioSource music = Program.Music, effect = new GameObject("Effect").AddComponent<AudioSource>();
		effect.clip = new AudioClip { length = 2.0f };
		effect.Play();
		// The music is stopped by itself, not by PauseGame, so ContinueGame must leave it stopped.
		music.Pause();
		game.ContinueGame();
		Assert.False(music.isPlaying);

		music.Play();
		Frames(10);
		game.PauseGame();
		(float time, float remaining) = (Time.time, game.mRemainingTime);
		// Host.Frame adds 0.05 times Time.timeScale to Time.time, so if Time.time is unchanged
		// after 100 frames, the scale was 0 during the pause.
		Frames(100);
		Assert.Equal((GameState.Pause, time, remaining), (game.gameState, Time.time, game.mRemainingTime));
		Assert.False(music.isPlaying || effect.isPlaying);
		Assert.True(game.endRoundBoard.renderer.enabled);

		game.ContinueGame();
		Assert.True(music.isPlaying);
		Assert.False(effect.isPlaying);
		Assert.False(game.endRoundBoard.renderer.enabled);
		Frames(10);
		// 10 frames after continuing would add 0.5 s at scale 1, so more than 0.4 s shows time
		// runs again.
		Assert.True(Time.time > time + 0.4f);
	}

	[Fact]
	public void TimeUpSettlesTheRoundByTheMission()
	{
		GameSceneManager game = Play("1", 50);
		game.Hero.GetComponent<BasicInfoComponent>().mTotalCoin = 3;
		while (game.gameState == GameState.Playing)
			Program.Frame();
		Assert.Equal("Arts/Boards/board_levelCleared", Program.BoardTexture(game));
		Assert.Equal(("1", 50, 8), (UIBinding.stageCleared, UIBinding.cake, UIBinding.coin));
		Assert.InRange(UIBinding.totalTimePlayed, 120.0f, 120.1f);
		Program.Frame(true);
		Assert.Equal("SplashScreen_3", UIBinding.screen);

		game = Play("2", 0, 19);
		while (game.gameState == GameState.Playing)
			Program.Frame();
		Assert.Equal("Arts/Boards/board_gameOver", Program.BoardTexture(game));
		Assert.Null(UIBinding.stageCleared);
		Assert.InRange(UIBinding.totalTimePlayed, 60.0f, 60.1f);
		Program.Frame(true);
		Assert.Equal("SplashScreen_2", UIBinding.screen);
		// After the screen is cleared, a second tap must open nothing.
		UIBinding.screen = null;
		Program.Frame(true);
		Assert.Null(UIBinding.screen);
	}

	[Fact]
	public void EndingEarlyIsGameOverAndSavesOnlyWithNoLifeLeft()
	{
		GameSceneManager game = Play("1", 50);
		game.Hero.GetComponent<BasicInfoComponent>().mLife = 1;
		game.EndRound();
		Assert.Equal("Arts/Boards/board_gameOver", Program.BoardTexture(game));
		// The -1 set in Load is still there, so nothing was handed over while a life was left.
		Assert.Equal(-1, UIBinding.cake);
		Program.Frame(true);
		Assert.Equal("SplashScreen_2", UIBinding.screen);

		game = Play("1", 50);
		game.PauseGame();
		game.EndRound();
		Assert.Equal((GameState.EndRound, 50), (game.gameState, UIBinding.cake));
	}

	[Fact]
	public void RestartPlaysAgainOnlyAfterGameOver()
	{
		int raised = 0;
		// The event is static. It is cleared again below so that later tests do not count into
		// this one.
		GameSceneManager.RestartGameEvent = () => raised++;
		GameSceneManager game = Play("1");
		Frames(40);
		game.PauseGame();
		game.EndRound();
		game.RestartGame();
		Assert.Equal((GameState.EndRound, 0), (game.gameState, raised));

		Program.Frame(true);
		game.RestartGame();
		Frames(10);
		GameSceneManager.RestartGameEvent = null;
		Assert.Equal((GameState.Playing, 1), (game.gameState, raised));
		// Playing within 10 frames is shorter than the 3 s countdown seen above, and about 0.5 s
		// has elapsed since the restart.
		Assert.InRange(game.mElapsedTime, 0.45f, 0.55f);
	}

	[Fact]
	public void SoundManagerActsOnTheGivenSource()
	{
		AudioSource audio = new GameObject("Sound").AddComponent<AudioSource>();
		SoundManager.PlaySound(audio);
		SoundManager.VolumeChange(audio, 0.25f);
		SoundManager.VolumeMute(audio, true);
		Assert.Equal((true, 0.25f, true), (audio.isPlaying, audio.volume, audio.mute));
	}
}
