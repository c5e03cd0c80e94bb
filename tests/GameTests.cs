using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	public GameTests()
	{
		Host.Reset();
	}

	[Fact]
	public void BootOpensTheMenuAndSurvivesLoadingTheGameScene()
	{
		Host.levels["GameScene"] = () => { };
		GameObject boot = new GameObject("SceneManager") { tag = "SceneManager" };
		boot.AddComponent<UnityGameController>();
		boot.AddComponent<SceneManager>();
		Assert.Equal("SplashScreen_1", UIBinding.screen);

		SceneManager.LoadGameScene("GameScene");
		Assert.Same(boot, GameObject.FindGameObjectWithTag("SceneManager"));
	}
}
