using Xunit;

public class HostTests
{
	[Fact]
	public void LoadingAStageRunsItsStartAndShowsTheOpeningText()
	{
		Play.Load(3);
		Assert.Equal("Up_Text", Play.Up);
		Assert.Equal("ステージ03セリフ #0", Play.Text);
		Assert.True(Host.manager.ui.tool.move.obj.activeSelf);
		Assert.True(AudioController.IsPlaying("bgm"));
	}
}
