using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TORTEZA.ADExchangeManager.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void GetStringGivesTheStringOfAKnownIdAndTheIdOfAnUnknownOne()
        {
            Assert.Equal("LDAP://", ResourceFetcher.GetString("268"));
            // An unknown id comes back as the id itself, not null.
            Assert.Equal("99999", ResourceFetcher.GetString("99999"));
        }

        [Fact]
        public void AnErrorLeavesALineNamingTheMethodInTheLog()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CreateExchangeMailBox.log");
            // Deleting first means only this call's line can satisfy the check.
            File.Delete(log);

            Assert.Null(new CreateExchangeMailBox().GetFullExchServerPathFromShortExchServerPath(new Dictionary<string, string> { { "a", "b" } }, ""));
            // The logger joins fields with tabs, so the method name sits between two tabs.
            Assert.Contains("\tGetFullExchServerPathFromShortExchServerPath\t", File.ReadAllText(log));
        }
    }
}
