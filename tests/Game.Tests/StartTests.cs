using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FreshStartLoadsTheXmlDeckAndCollectionAndASecondStartReadsTheSave()
	{
		string save = GameHost.NewSaveFolder();
		GameHost.Launch(save);
		Assert.Equal("NewMainMenu", Application.loadedLevelName);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, RunTimeData.PlayerDeck.ConvertAll(c => c.id));
		Assert.Equal(6, RunTimeData.PlayerCollection.Count);
		Assert.Equal(0u, RunTimeData.Money);
		Assert.Equal(3u, RunTimeData.Token);

		RunTimeData.Money += 1234;
		RunTimeData.PlayerCollection[0].Nb = 5;
		SaveManager.SaveCollection();
		GameHost.Launch(save);
		Assert.Equal(1234u, RunTimeData.Money);
		Assert.Equal(5, RunTimeData.PlayerCollection[0].Nb);
	}
}
