/*
 * Start(null) boots from the preloader. Malformed console commands only return usage or error
 * text, and after 3 s the menus scene is up with its title, play button and music.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void PreloaderLeadsToTheTitleScreen () {
		Start(null);
		Assert.Equal("preloader", Application.loadedLevelName);
		Assert.Equal("unknown key: key Escape\n", Play.Command("key Escape"));
		Assert.Equal("usage: wait SECONDS\n", Play.Command("wait"));
		Assert.Equal("usage: wait SECONDS\n", Play.Command("wait soon"));
		Assert.Equal("usage: load SCENE\n", Play.Command("load"));
		Assert.Equal("usage: click X Y\n", Play.Command("click 100"));
		Wait(3);
		Assert.Equal("menus", Application.loadedLevelName);
		Assert.NotNull(Element("title-fg.png"));
		Assert.IsType<UIButton>(Element("titleScreenButton-03.png"));
		Assert.NotNull(GameObject.Find("bgMusic").GetComponent<AudioSource>());
		Assert.Equal(0, Engine.exceptionCount);
	}
}
