using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TORTEZA.ADExchangeManager.Example
{
    // Runs the library's jobs against a directory:
    // Example.exe AdminUser AdminPassword Domain UserLDAPPath MailNickName MailID
    class Program
    {
        /// <summary>
        /// Needs at least six arguments. The first three are read at once and the last three only
        /// at the mailbox step, so fewer arguments throw IndexOutOfRangeException partway through.
        /// </summary>
        static void Main(string[] args)
        {
            var manager = new CreateExchangeMailBox();
            Dictionary<string, ArrayList> paths = manager.GetExchangeServerPathsAndMailsStorePaths(args[0], args[1], args[2]);
            Dictionary<string, string> servers;
            Dictionary<string, Dictionary<string, string>> stores;
            manager.GetShortAndFullExchServPathAndMailStorePath(paths, args[2], out servers, out stores);
            foreach (KeyValuePair<string, string> server in servers)
            {
                Console.WriteLine(server.Key);
                // The servers map runs from short name to full path, and stores is keyed by the
                // full path. A server with no stores is printed alone.
                if (stores.ContainsKey(server.Value))
                    foreach (string store in stores[server.Value].Keys)
                        Console.WriteLine("    " + store);
            }

            // First() throws when no server was found. Unlike the guarded loop above,
            // stores[fullServer] throws when that server has no stores.
            string fullServer = manager.GetFullExchServerPathFromShortExchServerPath(servers, servers.Keys.First());
            string fullStore = manager.GetFullMailStorePathFromShortMailStorePath(stores, stores[fullServer].Keys.First(), fullServer);
            Console.WriteLine("Exchange server: " + fullServer);
            Console.WriteLine("Mail store: " + fullStore);

            bool status;
            string message = manager.CreateMailBoxForUser(args[0], args[1], args[3], args[4], args[5], fullStore, fullServer, out status);
            Console.WriteLine("Status: " + status + " " + message);
        }
    }
}
