/*
 * Checks that the shared interpreter returns Ruby integers as long and Ruby strings as string.
 */
using RubyDotNet;
using Xunit;

namespace Tests.Ruby
{
    public class RubyTests
    {
        [Fact]
        public void EvalReturnsRubyValues()
        {
            Assert.Equal(3L, RubyInterpreter.instance.eval("1 + 2"));
            Assert.Equal("CityGML", RubyInterpreter.instance.eval("'City' + 'GML'"));
        }
    }
}
