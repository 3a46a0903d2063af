using Xunit;

public class BuildTests
{
	[Fact]
	public void HashOfAIsFixed()
	{
		Assert.Equal("000000000002B5E6", ObfuscateIAPName.CreateHashString("A"));
	}
}
