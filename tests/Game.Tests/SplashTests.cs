/*
 * Starts the splash scene and expects a session start, then the title loaded between 1.1 and 1.3
 * seconds.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void Splash_starts_a_session_then_loads_the_title_after_1_2_seconds ()
	{
		Play.Start ("splash", "wait 1.1");
		Assert.True (Play.Logged ("session start"));
		Assert.Equal ("splash", Application.loadedLevelName);
		Actions.Run ("wait 0.2");
		Assert.Equal ("title", Application.loadedLevelName);
	}
}
