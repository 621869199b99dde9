/*
 * Checks that Example.Run writes the value of an hours=N argument into the ctlFooterStatus div,
 * ignores the other name=value arguments, and leaves the div empty when hours is absent.
 */
using FooterStatus;
using Xunit;

namespace Tests
{
    public class FooterStatusTests
    {
        [Fact]
        public void SetHoursPaintsTheHoursIntoTheFooterStatus()
        {
            Assert.Equal("<div id=\"ctlFooterStatus\">3</div>", Example.Run(new string[] { "hours=3", "mins=45" }));
            Assert.Equal("<div id=\"ctlFooterStatus\">7</div>", Example.Run(new string[] { "hours=7", "items=2", "size=1.5" }));
            Assert.Equal("<div id=\"ctlFooterStatus\"></div>", Example.Run(new string[] { "mins=45" }));
        }
    }
}
