/*
 * Checks that the first scene still shows at 1.9 s and reaches the title within one more second.
 */
using UnityEngine;
using Xunit;

public class SplashTests {
	[Fact]
	public void SplashChangesToTitleAfterTwoSeconds() {
		Harness.Boot(Scenes.First);
		EngineHost.Run(1.9f);
		Assert.Equal(Scenes.First, Harness.Scene);
		Harness.RunUntilScene("title", 1f);
		Harness.NoErrors();
	}
}
