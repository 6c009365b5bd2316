/*
 * Runs each listed scene for ten seconds, expecting it still loaded with no logged exception, and
 * checks that the game scene's food and water bars drain.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Theory]
	[InlineData ("MainMenu")]
	[InlineData ("loadingScene")]
	[InlineData ("TutorialEvolve")]
	[InlineData ("GameScene")]
	public void EachSceneRunsTenSecondsWithoutAnException (string scene)
	{
		Load (scene, 10f);
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.True (errors.Count == 0, string.Join ("\n", errors));
	}

	[Fact]
	public void HudBarsMoveAsThePlayersStatsTick ()
	{
		Load ("GameScene", 0.5f);
		InterfaceController hud = InterfaceController.Instance;
		float eat = hud.eatImage.fillAmount, water = hud.waterImage.fillAmount;
		// Three seconds of stat ticks must lower both bars below their readings taken after load.
		StandIn.Run (3f);
		Assert.True (hud.eatImage.fillAmount < eat);
		Assert.True (hud.waterImage.fillAmount < water);
	}
}
