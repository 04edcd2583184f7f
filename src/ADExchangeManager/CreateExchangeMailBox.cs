/*
 * Gives a directory user a mailbox, and finds the mail servers and mail stores that can hold it,
 * using System.DirectoryServices over LDAP. GetExchangeServerPathsAndMailsStorePaths does the
 * discovery: it roots a server search at a RootDSE value, then for each server either runs chained
 * subtree searches over storage groups and stores or builds store paths from one server property.
 * GetShortAndFullExchServPathAndMailStorePath turns that result into short names mapped to full
 * paths, and the two lookup methods map a chosen short name back. Most failures are logged and
 * become null or partial results instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using Logger;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TORTEZA.ADExchangeManager
{
    public partial class CreateExchangeMailBox
    {
        /// <summary>
        /// Passed as the class argument on every LogError call, and used to build the shared
        /// logger.
        /// </summary>
        public const string CLASS_NAME = "CreateExchangeMailBox";
        /// <summary>
        /// This field is static, so one logger serves all instances. Each catch block in the class
        /// reports through it and then goes on, without rethrowing.
        /// </summary>
        public static ExceptionLogger m_objFile = new ExceptionLogger(CLASS_NAME);

        /// <summary>
        /// Every literal in this class is fetched by numeric key: error texts, LDAP path pieces,
        /// attribute names and filter pieces. So what each method does depends on the resource
        /// table behind ResourceFetcher.
        /// </summary>
        private string stringKey(string p_strKey)
        {
            return ResourceFetcher.GetString(p_strKey);
        }

        /// <summary>
        /// Validates the inputs, binds with the admin credentials, and returns the first value of
        /// the named property as a string. Any failure is logged with the domain and property and
        /// returns null. That includes a missing property, because indexing [0] of an empty value
        /// collection throws. GetExchangeServerPaths then joins that null into its search path as
        /// an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetRootDSEProperty(string AdminUserName, string AdminPassword, string DomainName, string propertyName)
        {
            string sPropVal = null;
            try
            {
                // Each guard throws into the local catch, so bad input is logged and null is
                // returned; the error never leaves this method.
                if (String.IsNullOrEmpty(DomainName))
                    throw new Exception(stringKey("3822"));
                // The domain must contain the resource string keyed 1918. The same check guards
                // GetExchangeServerPaths, GetExchangeServerPathsAndMailsStorePaths and the mail ID
                // in CreateMailBoxForUser.
                if (!DomainName.Contains(stringKey("1918")))
                    throw new Exception(stringKey("3868"));
                if (String.IsNullOrEmpty(propertyName))
                    throw new Exception(stringKey("3966"));

                DirectoryEntry directoryEntry = new DirectoryEntry();
                // The path is the prefix key 268, then the domain, then the suffix key 4016. The
                // same key 268 prefix starts every LDAP path built in this class.
                directoryEntry.Path = stringKey("268") + DomainName + stringKey("4016");
                // Credentials are set before the property read because DirectoryEntry binds
                // lazily, on first access to Properties, so the bind uses these values.
                directoryEntry.Username = AdminUserName;
                directoryEntry.Password = AdminPassword;
                // Only the first value of a multi-valued property is kept.
                sPropVal = directoryEntry.Properties[propertyName][0].ToString();
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4082"), stringKey("4122") + DomainName + stringKey("4150") + propertyName + stringKey("4186"), ex);
            }
            return sPropVal;
        }

        /// <summary>
        /// Builds the server search root from the domain plus the value GetRootDSEProperty returns
        /// for property key 4198. It then searches the whole subtree under that root with one
        /// condition from key 4254. If validation throws, Exch_de stays null, so
        /// FindDirectoryEntries logs a missing-root error and returns null. The caller treats null
        /// as no servers found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SearchResultCollection GetExchangeServerPaths(string AdminUserName, string AdminPassword, string DomainName)
        {
            /// Exchange server path
            string Path = null;
            string[] Conditions = null;
            DirectoryEntry Exch_de = null;
            try
            {
                if (String.IsNullOrEmpty(DomainName))
                    throw new Exception(stringKey("3822"));
                if (!DomainName.Contains(stringKey("1918")))
                    throw new Exception(stringKey("3868"));

                // Key 4192 joins the domain to a distinguished-name part. The same join is reused
                // for store paths built from key 6682 values, and stripped again in
                // GetShortAndFullExchServPathAndMailStorePath.
                Path = stringKey("268") + DomainName + stringKey("4192") + GetRootDSEProperty(AdminUserName, AdminPassword, DomainName, stringKey("4198"));
                Exch_de = new DirectoryEntry(Path);
                Exch_de.Username = AdminUserName;
                Exch_de.Password = AdminPassword;
                // A one-element condition array: CreateFilter wraps this condition and
                // CreateFilterAND surrounds the result.
                Conditions = new string[1];
                Conditions[0] = stringKey("4254");
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4328"), ex);
            }
            // This call sits outside the try, so it runs even after a logged failure, using
            // whatever Conditions and Exch_de were set by then.
            return FindDirectoryEntries(Conditions, SearchScope.Subtree, Exch_de);
        }

        /// <summary>
        /// Second step of the server walk: searches the subtree under a server entry for condition
        /// key 4376. The caller has already set admin credentials on that entry, and the searcher
        /// uses it as its root.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SearchResultCollection RetrieveStorageGroupsForExchangeServer(DirectoryEntry ExchangeServerDirectoryEntry)
        {
            string[] Conditions = null;
            try
            {
                Conditions = new string[1];
                Conditions[0] = stringKey("4376");
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4446"), ex);
            }
            return FindDirectoryEntries(Conditions, SearchScope.Subtree, ExchangeServerDirectoryEntry);
        }

        /// <summary>
        /// Third step: searches under a storage-group entry for condition key 4526. The caller
        /// keeps each hit's Path as one mail store path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SearchResultCollection RetrieveStoresOfExchangeServer(DirectoryEntry ExchangeStorageGroupDirEntry)
        {
            string[] Conditions = null;
            try
            {
                Conditions = new string[1];
                Conditions[0] = stringKey("4526");
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4592"), ex);
            }
            return FindDirectoryEntries(Conditions, SearchScope.Subtree, ExchangeStorageGroupDirEntry);
        }

        /// <summary>
        /// Turns the condition array into one combined filter and passes it to the string overload.
        /// If filter building fails, the filter is null or holds only the outer wrapper, and the
        /// string overload decides whether a search runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SearchResultCollection FindDirectoryEntries(string[] Conditions, SearchScope Scope, DirectoryEntry FromDirectoryEntry)
        {
            string Filter = null;
            try
            {
                // An empty StringPreFilter means nothing is appended after the conditions.
                Filter = CreateFilterAND(Conditions, "");
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4656"), ex);
            }
            return FindDirectoryEntries(Filter, Scope, FromDirectoryEntry);
        }

        /// <summary>
        /// The search that every discovery step uses. It runs FindAll over the given scope from the
        /// given root and returns the collection. It logs and returns null when the filter is null
        /// or empty, the root is null, or the search throws. Callers check for null and Count
        /// before they enumerate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SearchResultCollection FindDirectoryEntries(string Filter, SearchScope Scope, DirectoryEntry FromDirectoryEntry)
        {
            // Create the searcher with the root of the search as the provided DirectoryEntry
            DirectorySearcher searcher = new DirectorySearcher();
            SearchResultCollection sResults = null;
            // pageSize stays 0, so the branch below is skipped and the searcher keeps its default
            // paging.
            int pageSize = 0;

            try
            {
                if (string.IsNullOrEmpty(Filter))
                    throw new Exception(stringKey("4700"));
                if (FromDirectoryEntry == null)
                    throw new Exception(stringKey("4736"));


                searcher.SearchRoot = FromDirectoryEntry;
                searcher.Filter = Filter;
                searcher.SearchScope = Scope;
                if (pageSize > 0)
                {
                    searcher.PageSize = pageSize;
                }

                // Perform the search and return the sResults
                sResults = searcher.FindAll();
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4656"), ex);
            }
            return sResults;
        }

        /// <summary>
        /// The result is key 4798, then CreateFilter's output, then key 4806. Example with
        /// conditions c1 and c2 and an empty prefilter: key4798 + key4846 c1 key4806 + key4846 c2
        /// key4806 + key4806. If CreateFilter logs and returns null, the concatenation treats null
        /// as empty, leaving only the two outer pieces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateFilterAND(string[] Conditions, string StringPreFilter)
        {
            string Filter = stringKey("4798");
            try
            {
                Filter += CreateFilter(Conditions, StringPreFilter);
                Filter += stringKey("4806");
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4812"), ex);
            }
            return Filter;
        }

        /// <summary>
        /// Puts each condition between key 4846 and key 4806, in array order, then appends
        /// StringPreFilter once after all of them. Filter starts null, and the first += treats it
        /// as empty, so no stray leading text appears. Null or empty Conditions are logged and
        /// return null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateFilter(string[] Conditions, string StringPreFilter)
        {
            string Filter = null;
            try
            {
                if (Conditions != null && Conditions.Length != 0)
                {
                    foreach (string s in Conditions)
                    {
                        Filter += stringKey("4846") + s + stringKey("4806");
                    }
                    Filter += StringPreFilter;
                }
                else
                    throw new Exception(stringKey("4852"));
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("4894"), ex);
            }
            return Filter;
        }

        /// <summary>
        /// Validates the inputs and binds to the user. Only if attribute key 5228 is absent does it
        /// write mailbox attributes, taken from the chosen mail store and server path, and commit
        /// them. Status starts true and is set false only in the catch. The return value is null on
        /// success and a message on failure, so callers can test either. Both DirectoryEntry
        /// objects are closed in finally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CreateMailBoxForUser(string AdminUserName, string AdminPassword, string UserLDAPPath, string MailNickName, string MailID, string pathOfMailStore, string MSExchangeServerPath, out bool Status)
        {
            string sStatMsg = null;
            Status = true;

            DirectoryEntry User = null;
            DirectoryEntry MailStore_de = null;

            try
            {
                if (String.IsNullOrEmpty(MailID))
                    throw new Exception(stringKey("4922"));
                // The mail ID must contain both the key 1918 and the key 338 strings, or the call
                // fails before any bind.
                if (!MailID.Contains(stringKey("1918")) || !MailID.Contains(stringKey("338")))
                    throw new Exception(stringKey("4958"));
                if (String.IsNullOrEmpty(UserLDAPPath))
                    throw new Exception(stringKey("5002"));
                if (String.IsNullOrEmpty(pathOfMailStore))
                    throw new Exception(stringKey("5052"));
                if (String.IsNullOrEmpty(MSExchangeServerPath))
                    throw new Exception(stringKey("5112"));
                
                // Binding to user
                User = new DirectoryEntry(UserLDAPPath);
                User.Username = AdminUserName;
                User.Password = AdminPassword;
                // This check runs after the user entry is created but before anything is read from
                // it. The failure is still logged, and the entry is closed in finally.
                if (String.IsNullOrEmpty(MailNickName))
                    throw new Exception(stringKey("5178"));

                // SET ACCOUNTS
                string sAMAccountName = (string)User.Properties[stringKey("1708")][0];

                // If key 5228 is present, the else branch refuses the user. A GUID is added to
                // this property at the end of this branch, so a second call on the same user
                // fails.
                if (!User.Properties.Contains(stringKey("5228")))
                {
                    // Key 786 is filled from the account name only when it is missing or its value
                    // is null. An existing value is left as it is.
                    if (!User.Properties.Contains(stringKey("786")))
                    {
                        User.Properties[stringKey("786")].Add(sAMAccountName);
                    }
                    else
                    {
                        if (User.Properties[stringKey("786")].Value == null)
                        {
                            User.Properties[stringKey("786")].Value = sAMAccountName;
                        }
                    }

                    MailStore_de = new DirectoryEntry(pathOfMailStore);
                    MailStore_de.Username = AdminUserName;
                    MailStore_de.Password = AdminPassword;
                    // The first value of store property key 5266 becomes the value written to user
                    // property key 5352.
                    string UpdatedStorageName = (string)MailStore_de.Properties[stringKey("5266")][0];

                    string path = MSExchangeServerPath;
                    // Keeps the server path up to the first occurrence of key 5304, then appends
                    // key 5314 and the account name. Example: server path P + key5304 + rest and
                    // account acct give P + key5314 + acct. If key 5304 is not in the path,
                    // IndexOf gives -1 and Substring throws. The call then fails with Status false
                    // before anything is committed.
                    string legacyExchangeDN = path.Substring(0, path.IndexOf(stringKey("5304"))) + stringKey("5314") + sAMAccountName;

                    User.Properties[stringKey("5352")].Value = UpdatedStorageName;
                    // The value written is key 872 followed by the mail ID.
                    User.Properties[stringKey("1320")].Value = stringKey("872") + MailID;
                    // The full server path is stored on the user exactly as passed in.
                    User.Properties[stringKey("742")].Value = path;
                    User.Properties[stringKey("5370")].Value = MailNickName;
                    User.Properties[stringKey("1352")].Value = legacyExchangeDN;
                    User.Properties[stringKey("1778")].Value = MailID;
                    User.Properties[stringKey("5398")].Value = true;
                    // A new random GUID, stored as its 16-byte array, sets the marker that the
                    // check at the start of this branch looks for.
                    Guid guidvalue = System.Guid.NewGuid();
                    User.Properties[stringKey("5228")].Add(guidvalue.ToByteArray());
                    // The property writes above are staged on the entry and sent to the directory
                    // only here. An exception earlier means none of them are written.
                    User.CommitChanges();
                }
                else
                {
                    throw new Exception(stringKey("5430"));
                }
            }
            catch (Exception ex)
            {
                Status = false;
                // The log entry and the returned message share the same layout: mail ID, user
                // path, server path, store path. Only the returned message adds ex.Message.
                m_objFile.LogError(CLASS_NAME, stringKey("5480"), stringKey("5524") + MailID + stringKey("5544") + UserLDAPPath + stringKey("5580") + MSExchangeServerPath + stringKey("5632") + pathOfMailStore + stringKey("4186"), ex);
                sStatMsg = stringKey("5674") + MailID + stringKey("5544") + UserLDAPPath + stringKey("5580") + MSExchangeServerPath + stringKey("5632") + pathOfMailStore + stringKey("5758") + ex.Message + stringKey("4186");
            }
            finally
            {
                // This runs on success, on a validation failure and after a failed bind. The null
                // checks cover entries that were never created.
                if (MailStore_de != null)
                {
                    MailStore_de.Close();
                    MailStore_de = null;
                }
                if (User != null)
                {
                    User.Close();
                    User = null;
                }
            }
            return sStatMsg;
        }

        /// <summary>
        /// Returns a map from each server's property key 1352 value (the attribute
        /// CreateMailBoxForUser fills with legacyExchangeDN) to a list of full store paths. Any
        /// version result other than key 6122 walks storage groups, then stores, through subtree
        /// searches. Key 6122 instead reads the multi-valued property key 6682. Null results and
        /// null entries are logged and skipped. Any exception ends the whole scan and returns what
        /// was gathered so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, ArrayList> GetExchangeServerPathsAndMailsStorePaths(string AdminUserName, string AdminPassword, string DomainName)
        {
            Dictionary<string, ArrayList> ExchangeServerPathsAndMailsStorePaths = new Dictionary<string, ArrayList>();
            string ExchSrvPathKey = null;
            ArrayList listA;
            int iMailStorePathCount = 0;
            try
            {
                if (String.IsNullOrEmpty(DomainName))
                    throw new Exception(stringKey("3822"));
                if (!DomainName.Contains(stringKey("1918")))
                    throw new Exception(stringKey("3868"));
                SearchResultCollection Exch_Sr_Coll = GetExchangeServerPaths(AdminUserName, AdminPassword, DomainName);
                // No servers, or a failed search that returned null, becomes an exception. The
                // outer catch logs it with the domain name, and the empty dictionary is returned.
                if (Exch_Sr_Coll != null && Exch_Sr_Coll.Count > 0)
                {
                    IEnumerator ie = Exch_Sr_Coll.GetEnumerator();
                    while (ie.MoveNext())
                    {
                        /// Exchange server path
                        object eSrvSrchR = ie.Current;
                        if (eSrvSrchR == null)
                            m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("5866"));
                        else
                        {
                            SearchResult curSrchR = (SearchResult)eSrvSrchR;
                            DirectoryEntry curSrchR_de = curSrchR.GetDirectoryEntry();
                            if (curSrchR_de == null)
                                m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("5944"));
                            else
                            {
                                // Credentials are set on each entry from GetDirectoryEntry, so
                                // later property reads and searches rooted at it bind as the admin
                                // account.
                                curSrchR_de.Username = AdminUserName;
                                curSrchR_de.Password = AdminPassword;

                                // A server without this property has a null Value, so ToString
                                // throws and the outer catch ends the whole scan. The empty check
                                // below catches only an empty string.
                                ExchSrvPathKey = curSrchR_de.Properties[stringKey("1352")].Value.ToString();

                                if (String.IsNullOrEmpty(ExchSrvPathKey))
                                {
                                    m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6028") + curSrchR_de.Path + stringKey("4186"));
                                }
                                else
                                {
                                    string exverstring = GetExchangeServerVersionFromDirectoryEntry(curSrchR_de);
                                    // A null version result also differs from key 6122, so unknown
                                    // or unreadable versions take the storage-group route.
                                    if (exverstring != stringKey("6122"))
                                    {

                                        ///    Storage Groups
                                        SearchResultCollection StorageGroup_Sr_Coll = RetrieveStorageGroupsForExchangeServer(curSrchR_de);

                                        if (StorageGroup_Sr_Coll != null && StorageGroup_Sr_Coll.Count > 0)
                                        {
                                            IEnumerator ieStorageGroup = StorageGroup_Sr_Coll.GetEnumerator();
                                            // A new list for each server; stores from all of that
                                            // server's storage groups collect in it.
                                            listA = new ArrayList();
                                            iMailStorePathCount = 0;
                                            while (ieStorageGroup.MoveNext())
                                            {
                                                /// Storage groups
                                                object eStorageGroup_Sr = ieStorageGroup.Current;
                                                if (eStorageGroup_Sr == null)
                                                    m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6152"));
                                                else
                                                {
                                                    SearchResult curSrchStorageGroup = (SearchResult)eStorageGroup_Sr;
                                                    DirectoryEntry curSrchStorageGroup_de = curSrchStorageGroup.GetDirectoryEntry();
                                                    if (curSrchStorageGroup_de == null)
                                                        m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6230"));
                                                    else
                                                    {
                                                        curSrchStorageGroup_de.Username = AdminUserName;
                                                        curSrchStorageGroup_de.Password = AdminPassword;
                                                        ///    Mail Stores
                                                        SearchResultCollection MailStore_Sr_Coll = RetrieveStoresOfExchangeServer(curSrchStorageGroup_de);
                                                        if (MailStore_Sr_Coll != null && MailStore_Sr_Coll.Count > 0)
                                                        {
                                                            IEnumerator ieMailStore = MailStore_Sr_Coll.GetEnumerator();
                                                            while (ieMailStore.MoveNext())
                                                            {
                                                                /// Storage group mail stores
                                                                object eMailStore_Sr = ieMailStore.Current;
                                                                if (eMailStore_Sr == null)
                                                                    m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6326"));
                                                                else
                                                                {
                                                                    SearchResult curSrchMailStore = (SearchResult)eMailStore_Sr;
                                                                    DirectoryEntry curSrchMailStore_de = curSrchMailStore.GetDirectoryEntry();
                                                                    if (curSrchMailStore_de == null)
                                                                        m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6388"));
                                                                    else
                                                                    {
                                                                        curSrchMailStore_de.Username = AdminUserName;
                                                                        curSrchMailStore_de.Password = AdminPassword;
                                                                        // Only the LDAP Path is kept; the entry itself is
                                                                        // not returned.
                                                                        listA.Add(curSrchMailStore_de.Path);
                                                                        iMailStorePathCount++;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6468") + curSrchStorageGroup_de.Path + stringKey("4186"));
                                                        }
                                                    }
                                                }
                                            }
                                            // The list is added even if no storage group yielded a
                                            // store, so a server can map to an empty list.
                                            // Dictionary.Add throws on a repeated server key,
                                            // which ends the scan through the outer catch.
                                            ExchangeServerPathsAndMailsStorePaths.Add(ExchSrvPathKey, listA);
                                        }
                                        else
                                        {
                                            // With no storage groups, the server is logged and
                                            // left out of the result.
                                            m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6580") + curSrchR_de.Properties[stringKey("1352")].Value.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // On this route the store list comes from the values of
                                        // property key 6682 on the server entry itself, without a
                                        // search.
                                        object objHostServerBL = curSrchR_de.Properties[stringKey("6682")].Value;
                                        if (objHostServerBL != null)
                                        {
                                            int iHostServerBLCount = curSrchR_de.Properties[stringKey("6682")].Count;
                                            // If the property exists but has no values, the server
                                            // is skipped with no log entry and no dictionary
                                            // entry.
                                            if (iHostServerBLCount > 0)
                                            {
                                                listA = new ArrayList();
                                                for (int i = 0; i < iHostServerBLCount; i++)
                                                {
                                                    object curHostServerBL = curSrchR_de.Properties[stringKey("6682")][i];
                                                    if(curHostServerBL != null)
                                                    {
                                                        string strMailStorePath = curHostServerBL.ToString();
                                                        // Drops everything up to and including the first
                                                        // comma, then prefixes key 268, the domain and key
                                                        // 4192. Example: "A,B,C" gives key268 + domain +
                                                        // key4192 + "B,C". A value with no comma is kept
                                                        // whole, because IndexOf returns -1 and Substring(0)
                                                        // returns the full string.
                                                        strMailStorePath = strMailStorePath.Substring(strMailStorePath.IndexOf(',') + 1);
                                                        strMailStorePath = stringKey("268") + DomainName + stringKey("4192") + strMailStorePath;
                                                        listA.Add(strMailStorePath);
                                                    }
                                                }
                                                ExchangeServerPathsAndMailsStorePaths.Add(ExchSrvPathKey, listA);
                                            }

                                        }
                                        else
                                        {
                                            // A missing property is logged with the domain and the
                                            // server's path, and that server is left out.
                                            m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("6722") + DomainName + stringKey("6860") + curSrchR_de.Path + stringKey("4186"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    throw new Exception(stringKey("6900"));
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("5782"), stringKey("4122") + DomainName + stringKey("4186"), ex);
            }
            // Always returns a dictionary, never null; it may be empty or partial.
            return ExchangeServerPathsAndMailsStorePaths;
        }

        /// <summary>
        /// Takes property key 6974 up to the first '.', so "X.Y.Z" gives "X". It tests that text
        /// with Contains against key 7002, then key 7010, then key 7046, and the first match picks
        /// the label. Returns null for no match, a missing value, a value with no '.' or a null
        /// entry. The exception for a null entry and any other error are swallowed without logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetExchangeServerVersionFromDirectoryEntry(DirectoryEntry ExchangeServerDirEntry)
        {
            string strExchVer = null;
            try
            {
                if (ExchangeServerDirEntry != null)
                {
                    object objSerialNumber = ExchangeServerDirEntry.Properties[stringKey("6974")].Value;
                    if (objSerialNumber != null)
                    {
                        string sMajorVersion = objSerialNumber.ToString();
                        // With no '.', IndexOf gives -1 and Substring throws; the empty catch then
                        // returns null.
                        sMajorVersion = sMajorVersion.Substring(0, sMajorVersion.IndexOf('.'));

                        if (!string.IsNullOrEmpty(sMajorVersion))
                        {
                            // The test uses Contains, not equality, so the order of the three
                            // checks decides the result when one key string occurs inside another
                            // major version.
                            if (sMajorVersion.Contains(stringKey("7002")))
                            {
                                strExchVer = stringKey("6122");
                            }
                            else if (sMajorVersion.Contains(stringKey("7010")))
                            {
                                strExchVer = stringKey("7016");
                            }
                            else if (sMajorVersion.Contains(stringKey("7046")))
                            {
                                strExchVer = stringKey("7052");
                            }
                            else
                            {
                                strExchVer = null;
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception(stringKey("5944"));
                }
            }
            catch (Exception)
            {
            }
            return strExchVer;
        }

        /// <summary>
        /// Builds two tables from the discovery result. One maps a short server name to the full
        /// server key. The other maps the full server key to a map of short store names to full
        /// store paths. Both out dictionaries are always assigned, even when everything fails.
        /// Nested try blocks limit a failure to one store or one server, which is logged and
        /// skipped while the rest are still processed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetShortAndFullExchServPathAndMailStorePath(Dictionary<string, ArrayList> ExchangeServerPathsAndMailsStorePaths, string DomainName, out Dictionary<string, string> ShortAndFullExchServerPath, out Dictionary<string, Dictionary<string, string>> ExchServFullPathAndMailStoreShortAndFullPath)
        {
            ShortAndFullExchServerPath = new Dictionary<string, string>();
            ExchServFullPathAndMailStoreShortAndFullPath = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> listDict = null;
            try
            {
                foreach (KeyValuePair<string, ArrayList> exchSrvPathAndMailStor in ExchangeServerPathsAndMailsStorePaths)
                {
                    try
                    {
                        string cExchSrvStr = exchSrvPathAndMailStor.Key;
                        string cExchSrvStr2 = cExchSrvStr;
                        // Keeps the text from three characters past the first occurrence of key
                        // 7082, then replaces key 7092 with key 4192. If key 7082 is absent,
                        // IndexOf gives -1 and the +3 starts the cut at index 2.
                        cExchSrvStr2 = cExchSrvStr2.Substring(cExchSrvStr2.IndexOf(stringKey("7082")) + 3);
                        cExchSrvStr2 = cExchSrvStr2.Replace(stringKey("7092"), stringKey("4192"));

                        // The short name joins the first '/' segment, the second segment and the
                        // last segment. Example: "a/b/c/d" gives p1 "a", p1l "b" and p2 "/d", so
                        // the short name is "a" + key4192 + "b/d". With fewer than two '/', a
                        // Substring throws and this server is skipped.
                        string p1 = cExchSrvStr2.Substring(0, cExchSrvStr2.IndexOf('/'));
                        string p1l = cExchSrvStr2.Substring(cExchSrvStr2.IndexOf('/') + 1);
                        p1l = p1l.Substring(0, p1l.IndexOf('/'));
                        string p2 = cExchSrvStr2.Substring(cExchSrvStr2.LastIndexOf('/'));
                        cExchSrvStr2 = p1 + stringKey("4192") + p1l + p2;
                        // Add throws if two servers shorten to the same name; the second one is
                        // logged and skipped.
                        ShortAndFullExchServerPath.Add(cExchSrvStr2, exchSrvPathAndMailStor.Key);
                        ArrayList listA = exchSrvPathAndMailStor.Value;
                        // A server with an empty store list gets a short-name entry but no entry
                        // in the store table.
                        if (listA.Count > 0)
                        {
                            listDict = new Dictionary<string, string>();
                            for (int i = 0; i < listA.Count; i++)
                            {
                                try
                                {
                                    if (listA[i] != null)
                                    {
                                        string cMailStorPath = Convert.ToString(listA[i]);
                                        // Removes the LDAP prefix that
                                        // GetExchangeServerPathsAndMailsStorePaths added and every
                                        // occurrence of key 1686, leaving a comma-separated name.
                                        // Example: "x,y,z" gives cll "y" and sll "x", so the short
                                        // store name is "y" + key4192 + "x". With fewer than two
                                        // commas a Substring throws, and only this store is
                                        // skipped.
                                        cMailStorPath = cMailStorPath.Replace(stringKey("268") + DomainName + stringKey("4192"), "");
                                        cMailStorPath = cMailStorPath.Replace(stringKey("1686"), "");
                                        string cll = cMailStorPath.Substring(cMailStorPath.IndexOf(',') + 1);
                                        cll = cll.Substring(0, cll.IndexOf(','));
                                        string sll = cMailStorPath.Substring(0, cMailStorPath.IndexOf(','));
                                        string cm_Str = (cll + stringKey("4192") + sll);
                                        // Add throws on a repeated short store name for the same
                                        // server; that store is logged and skipped.
                                        listDict.Add(cm_Str, Convert.ToString(listA[i]));
                                        // Reassigned after every store that parses, so a server
                                        // appears in this table once at least one of its stores
                                        // parses. If all of them fail, it has no entry.
                                        ExchServFullPathAndMailStoreShortAndFullPath[exchSrvPathAndMailStor.Key] = listDict;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objFile.LogError(CLASS_NAME, stringKey("7104"), stringKey("7194"), ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        m_objFile.LogError(CLASS_NAME, stringKey("7104"), stringKey("7282"), ex2);
                    }
                }
            }
            catch (Exception ex1)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("7104"), ex1);
            }
        }

        /// <summary>
        /// Maps a short server name from ShortAndFullExchServerPath back to its full key. A missing
        /// name makes the indexer throw KeyNotFoundException. That, a null or empty map, or an
        /// empty name is logged and returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFullExchServerPathFromShortExchServerPath(Dictionary<string, string> ShortAndFullExchServPath, string ShortExchServerPath)
        {
            string FullExchServerPath = null;
            try
            {
                if (String.IsNullOrEmpty(ShortExchServerPath))
                    throw new Exception(stringKey("7358"));
                if (ShortAndFullExchServPath != null && ShortAndFullExchServPath.Count > 0)
                    FullExchServerPath = ShortAndFullExchServPath[ShortExchServerPath];
                else
                    throw new Exception(stringKey("7420"));
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("7508"), ex);
            }
            return FullExchServerPath;
        }

        /// <summary>
        /// Returns the full store path recorded by GetShortAndFullExchServPathAndMailStorePath for
        /// a short store name under one full server key. An unknown short name or an empty store
        /// map is logged and returns null. When the outer map has entries but lacks
        /// FullExchServerPath, nothing is thrown or logged and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFullMailStorePathFromShortMailStorePath(Dictionary<string, Dictionary<string, string>> ExchServFullPathAndMailStoreShortAndFullPath, string ShortMailStorePath, string FullExchServerPath)
        {
            string FullMailStorePath = null;
            try
            {
                if (String.IsNullOrEmpty(FullExchServerPath))
                    throw new Exception(stringKey("7600"));
                if (String.IsNullOrEmpty(ShortMailStorePath))
                    throw new Exception(stringKey("7660"));
                if (ExchServFullPathAndMailStoreShortAndFullPath != null && ExchServFullPathAndMailStoreShortAndFullPath.Count > 0)
                {
                    if (ExchServFullPathAndMailStoreShortAndFullPath.ContainsKey(FullExchServerPath))
                    {
                        Dictionary<string, string> dictShortAndFullMailStorePath = ExchServFullPathAndMailStoreShortAndFullPath[FullExchServerPath];
                        if (dictShortAndFullMailStorePath != null && dictShortAndFullMailStorePath.Count > 0)
                        {
                            if (dictShortAndFullMailStorePath.ContainsKey(ShortMailStorePath))
                                FullMailStorePath = dictShortAndFullMailStorePath[ShortMailStorePath];
                            else
                                throw new Exception(stringKey("7720"));
                        }
                        else
                            throw new Exception(stringKey("7848"));
                    }
                }
                else
                    throw new Exception(stringKey("7946"));
            }
            catch (Exception ex)
            {
                m_objFile.LogError(CLASS_NAME, stringKey("8074"), stringKey("8162") + FullExchServerPath + stringKey("8206") + ShortMailStorePath + stringKey("4186"), ex);
            }
            return FullMailStorePath;
        }
    }
}
