using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleTests
{
	[Fact]
	public void PlayLoadsThePlayfieldAndTheBoxTogglesInvertMouse()
	{
		bool playfieldBuilt = false;
		SceneManager.scenes["Title"] = () =>
		{
			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			TitleGUI title = camera.AddComponent<TitleGUI>();
			title.skin = new GUISkin();
			title.checkTexture = new Texture { name = "Check" };
			title.backdrop = new Texture2D { name = "Backdrop" };
		};
		SceneManager.scenes["Playfield"] = () => playfieldBuilt = true;
		SceneManager.LoadScene("Title");
		Engine.RunFrame(1 / 30f);
		Engine.RunFrame(1 / 30f);
		Assert.Contains(GUI.drawn, d => d.text == "City Beneath the Surface");

		Settings.current.invertMouse = false;
		Engine.click = new Vector2(525, 825);
		Engine.RunFrame(1 / 30f);
		Assert.True(Settings.current.invertMouse);
		Assert.Contains(GUI.drawn, d => d.text == "Check");
		Engine.click = new Vector2(525, 825);
		Engine.RunFrame(1 / 30f);
		Assert.False(Settings.current.invertMouse);

		Engine.click = new Vector2(800, 670);
		Engine.RunFrame(1 / 30f);
		Assert.True(playfieldBuilt);
	}
}
