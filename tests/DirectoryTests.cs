using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using Xunit;

namespace TORTEZA.ADExchangeManager.Tests
{
    // Runs against the directory stand-in that stubs/ad/start.sh starts.
    public class DirectoryTests
    {
        const string Admin = "CN=Administrator,DC=corp,DC=test";
        const string Password = "Passw0rd";
        const string Domain = "127.0.0.1:3899";
        const string Servers = "CN=Servers,CN=Configuration,DC=corp,DC=test";
        /// <summary>
        /// Server keys returned by the manager are this prefix followed by the server's name.
        /// </summary>
        const string Group = "/o=Corp/ou=Exchange Administrative Group (FYDIBOHF23SPDLT)/cn=Configuration/cn=Servers/cn=";
        const string StorageGroup = ",CN=First Storage Group,CN=InformationStore,CN=SRV1," + Servers;
        /// <summary>
        /// SRV2's databases sit in this separate container rather than under the server, yet are
        /// still reported for SRV2.
        /// </summary>
        const string Databases = ",CN=Databases,CN=Configuration,DC=corp,DC=test";

        readonly CreateExchangeMailBox manager = new CreateExchangeMailBox();

        /// <summary>
        /// Lowercases and sorts so that only which paths come back counts, not their case or order.
        /// </summary>
        static string[] Sorted(IEnumerable paths)
        {
            return paths.Cast<string>().Select(p => p.ToLowerInvariant()).OrderBy(p => p).ToArray();
        }

        [Fact]
        public void FindsTheServersWithTheirMailStores()
        {
            Dictionary<string, ArrayList> found = manager.GetExchangeServerPathsAndMailsStorePaths(Admin, Password, Domain);

            // Keys are sorted because dictionary order is not part of what is checked.
            Assert.Equal(new[] { Group + "SRV1", Group + "SRV2" }, found.Keys.OrderBy(k => k));
            Assert.Equal(Sorted(new[] { "LDAP://" + Domain + "/CN=Mailbox Database" + StorageGroup, "LDAP://" + Domain + "/CN=Sales Database" + StorageGroup }),
                Sorted(found[Group + "SRV1"]));
            // SRV2's paths are compared exactly, in the order returned.
            Assert.Equal(new[] { "LDAP://" + Domain + "/CN=Mailbox Database 01" + Databases, "LDAP://" + Domain + "/CN=Mailbox Database 02" + Databases },
                found[Group + "SRV2"].Cast<string>());
            // An empty domain gives an empty dictionary rather than an exception.
            Assert.Empty(manager.GetExchangeServerPathsAndMailsStorePaths(Admin, Password, ""));
        }

        [Fact]
        public void TellsTheServerVersion()
        {
            Assert.Equal("Exchange 2007", manager.GetExchangeServerVersionFromDirectoryEntry(new DirectoryEntry("LDAP://" + Domain + "/CN=SRV1," + Servers, Admin, Password)));
            Assert.Equal("Exchange 2013", manager.GetExchangeServerVersionFromDirectoryEntry(new DirectoryEntry("LDAP://" + Domain + "/CN=SRV2," + Servers, Admin, Password)));
            // A null entry gives null rather than throwing.
            Assert.Null(manager.GetExchangeServerVersionFromDirectoryEntry(null));
        }

        [Fact]
        public void TurnsPathsIntoShortNamesAndBack()
        {
            string store = "LDAP://dc.corp.test/CN=Mailbox Database" + StorageGroup;
            var paths = new Dictionary<string, ArrayList> { { Group + "SRV1", new ArrayList { store } } };
            Dictionary<string, string> servers;
            Dictionary<string, Dictionary<string, string>> stores;

            manager.GetShortAndFullExchServPathAndMailStorePath(paths, "dc.corp.test", out servers, out stores);

            // The "/o=" part is dropped and the "cn=" prefixes are removed, so Group + "SRV1"
            // becomes "Exchange Administrative Group (FYDIBOHF23SPDLT)/Configuration/SRV1".
            Assert.Equal(new[] { "Exchange Administrative Group (FYDIBOHF23SPDLT)/Configuration/SRV1" }, servers.Keys);
            // A store's short name is its storage group, then its own CN, joined by '/'.
            Assert.Equal(new[] { "First Storage Group/Mailbox Database" }, stores[Group + "SRV1"].Keys);
            string server = manager.GetFullExchServerPathFromShortExchServerPath(servers, "Exchange Administrative Group (FYDIBOHF23SPDLT)/Configuration/SRV1");
            Assert.Equal(Group + "SRV1", server);
            Assert.Equal(store, manager.GetFullMailStorePathFromShortMailStorePath(stores, "First Storage Group/Mailbox Database", server));
            // Unknown short names give null rather than throwing.
            Assert.Null(manager.GetFullExchServerPathFromShortExchServerPath(servers, "Other/Configuration/SRV9"));
            Assert.Null(manager.GetFullMailStorePathFromShortMailStorePath(stores, "First Storage Group/Other", server));
        }

        [Fact]
        public void RefusesAnInvalidMailIDAndAnExistingMailbox()
        {
            bool status;
            string store = "LDAP://" + Domain + "/CN=Mailbox Database" + StorageGroup;

            // A MailID without '@' is refused with status false.
            string message = manager.CreateMailBoxForUser(Admin, Password, "LDAP://" + Domain + "/CN=John Doe,OU=Staff,DC=corp,DC=test", "jdoe", "jdoe.corp.test", store, Group + "SRV1", out status);
            Assert.False(status);
            Assert.Contains("MailID is not valid.", message);

            message = manager.CreateMailBoxForUser(Admin, Password, "LDAP://" + Domain + "/CN=Ann Smith,OU=Staff,DC=corp,DC=test", "asmith", "asmith@corp.test", store, Group + "SRV1", out status);
            Assert.False(status);
            Assert.Contains("Mailbox already exists.", message);
        }
    }
}
