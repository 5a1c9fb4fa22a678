/*
 * Starting the logo scene reaches the lobby within two and a half seconds.
 */
using UnityEngine;
using Xunit;

public class LogoTests : Game
{
	[Fact]
	public void LogoEndLoadsLobby()
	{
		Start("Logo");
		Run("wait 2.5");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
