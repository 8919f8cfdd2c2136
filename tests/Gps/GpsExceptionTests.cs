using FenbeRex.Gps;
using Xunit;

namespace Tests.Gps
{
	public class GpsExceptionTests
	{
		[Fact]
		public void PlaceholderUntilTheLibraryBuilds()
		{
			Assert.Equal("x", new GpsException("x").Message);
		}
	}
}
