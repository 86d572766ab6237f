/*
 * Checks that SortHelper.Swap exchanges two string variables passed by reference, comparing them
 * as a tuple.
 */
using Scripts.Com.Game.Utils;
using Xunit;

namespace Game.Tests
{
    public class SortHelperTests
    {
        [Fact]
        public void SwapTradesTheCallersTwoValues()
        {
            string a = "first", b = "second";
            SortHelper.Swap(ref a, ref b);
            Assert.Equal(("second", "first"), (a, b));
        }
    }
}
