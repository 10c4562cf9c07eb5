using Xunit;
namespace Tests.Shared
{
    public class PipelineTests
    {
        [Fact]
        public void Runs() { Assert.True(true); }
    }
}
