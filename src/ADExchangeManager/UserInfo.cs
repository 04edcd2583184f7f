/*
 * Carries one user's name, principal name, a proxy address and an Exchange home server name as
 * public string fields that callers fill in.
 */
using System;
using System.Security.Principal;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace TORTEZA.ADExchangeManager
{
    public class UserInfo
    {
        // Public Member Variables
        public string f_strUserName;
        public string f_strUserPrincipalName;
        public String f_strProxyAddresse;
        public String f_strmsExchHomeServerName;


        /// <summary>
        /// Setting each field to null repeats the default for string fields, so a new instance
        /// reads null everywhere.
        /// </summary>
        public UserInfo()
        {
            f_strUserName =null;
            f_strUserPrincipalName  = null;
            f_strProxyAddresse = null;
            f_strmsExchHomeServerName = null;
        }

    }
}
