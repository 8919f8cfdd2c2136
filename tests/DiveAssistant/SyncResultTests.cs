using Selmerix.DiveAssistant.PocketPC;
using Xunit;

namespace Tests.DiveAssistant
{
	public class SyncResultTests
	{
		[Fact]
		public void PlaceholderUntilTheProgramBuilds()
		{
			Assert.NotNull(new SyncResult());
		}
	}
}
