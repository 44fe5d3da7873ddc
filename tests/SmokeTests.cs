using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void HeroWalksIntoCoin()
	{
		run("load level_1_1", "frames 1", "send Canvas right", "frames 40");
		Assert.Equal(1, get<PlayerController>("Player").countMoney);
	}
}
