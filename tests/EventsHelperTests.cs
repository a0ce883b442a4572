using System;
using Xunit;
namespace HidDevice
{
    public class EventsHelperTests
    {
        [Fact]
        public void FireCallsEverySubscriberPastOneThatThrows()
        {
            string got = null;
            Action<string, int> del = (s, n) => { throw new InvalidOperationException(); };
            del += (s, n) => got = s + n;
            EventsHelper.Fire(del, "a", 1);
            Assert.Equal("a1", got);
            EventsHelper.Fire(null, "a", 1);
        }
    }
}
