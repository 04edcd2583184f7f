/*
 * Gathers, as compile-time string constants, the Active Directory attribute names,
 * attribute-syntax labels, schema class names, LDAP path prefixes and other keys that the
 * directory and Exchange code uses by name. The nested classes only group these names and hold no
 * state or logic. C# copies const values into every assembly that reads them, so a changed value
 * reaches those assemblies only after they are rebuilt.
 */
using System;

namespace TORTEZA.ADExchangeManager
{
    public static class Constants
    {
        public class UserProperties
        {
            public const string FirstName = "givenName";
            public const string LastName = "sn";
            public const string DisplayName = "displayName";
            public const string Initials = "initials";
            public const string Description = "description";
            public const string Office = "physicalDeliveryOfficeName";
            public const string TelephoneNumber = "telephoneNumber";
            /// <summary>
            /// The other* attributes are multi-valued lists kept beside a single-valued main
            /// attribute, such as otherTelephone beside telephoneNumber.
            /// </summary>
            public const string OtherTelephone = "otherTelephone";
            public const string Mail = "mail";
            public const string WebPage = "wWWHomePage";
            public const string Url = "url";
            public const string MailNickname = "mailNickname";
            /// <summary>
            /// The name attribute holds the object's relative distinguished name, which Active
            /// Directory changes through a rename rather than a plain attribute write.
            /// </summary>
            public const string FullName = "name";        
            public const string SamAccountName = "sAMAccountName"; 
            public const string UserPrincipalName = "userPrincipalName";
            public const string EmployeeID = "employeeID";
            public const string EmployeeType = "employeeType";
            public const string RoomNumber = "roomNumber";
            public const string Division = "division";
            public const string Department = "department";
            public const string Company = "company";
            public const string Title = "title";
            public const string HomePhone = "homePhone";
            public const string OtherHomePhone = "otherHomePhone";
            public const string Pager = "pager";
            public const string OtherPager = "otherPager";
            public const string Mobile = "mobile";
            public const string OtherMobile = "otherMobile";
            public const string Fax = "facsimileTelephoneNumber";
            public const string OtherFax = "otherFacsimileTelephoneNumber";
            public const string IPPhone = "ipPhone";
            public const string OtherIPPhone = "otherIpPhone";
            public const string Information = "info";
            public const string PostalCode = "postalCode";
            public const string PostOfficeBox = "postOfficeBox";
            public const string StreetAddress = "streetAddress";
            public const string StateOrProvince = "st";
            public const string City = "l";
            /// <summary>
            /// co holds the country as display text, while c below holds the two-letter ISO 3166
            /// code; they are separate attributes.
            /// </summary>
            public const string Country = "co";
            public const string CountryOrRegion = "c";
            /// <summary>
            /// Same value as SamAccountName, and UserLogonName below repeats UserPrincipalName, so
            /// either key of each pair reaches one attribute.
            /// </summary>
            public const string PreWindows2000LogonName = "sAMAccountName";
            public const string UserLogonName = "userPrincipalName";
            /// <summary>
            /// pwdLastSet is a 64-bit count of 100-nanosecond intervals since 1601 UTC; writing 0
            /// forces a password change at next logon.
            /// </summary>
            public const string PasswordLastSet = "pwdLastSet";
            /// <summary>
            /// accountExpires uses the same interval format, where 0 or 0x7FFFFFFFFFFFFFFF means
            /// the account never expires.
            /// </summary>
            public const string AccountExpires = "accountExpires";
            public const string HomeDirectory = "homeDirectory";
            public const string ProfilePath = "profilePath";
            public const string ScriptPath = "scriptPath";
            public const string Password = "password";
            /// <summary>
            /// userAccountControl is a bit mask: 512 marks a normal account and 2 disables it, so
            /// 512 | 2 = 514 is a disabled normal account.
            /// </summary>
            public const string UserAccountControl = "userAccountControl";
            /// <summary>
            /// defaultNamingContext is read from the rootDSE entry and gives the domain's
            /// distinguished name, a base for searches and paths.
            /// </summary>
            public const string DefaultNamingContext = "defaultNamingContext";
            /// <summary>
            /// memberOf is a computed back-link that can only be read; membership changes through
            /// the group's member attribute.
            /// </summary>
            public const string MemberOf = "memberOf";
            public const string OUPath = "OUPath";
        }

        /// <summary>
        /// Attribute-syntax labels in upper case as TYPE or TYPE(SUBTYPE); a plain == comparison in
        /// C# is case-sensitive, so other input must match this exact spelling to equal one of
        /// them.
        /// </summary>
        public class CustomAttributesDataType
        {
            public const string Integer = "INTEGER";
            public const string LargeInteger = "LARGEINTEGER";
            public const string Boolean = "BOOLEAN";
            public const string UnicodeString = "STRING(UNICODE)";
            public const string UTCString = "STRING(UTC-TIME)";
            public const string TeletexString = "STRING(TELETEX)";
            public const string SidString = "STRING(SID)";
            public const string PrintableString = "STRING(PRINTABLE)";
            public const string OctetString = "STRING(OCTET)";
            public const string ObjectIdentifierString = "STRING(OBJECT-IDENTIFIER)";
            public const string NumberString = "STRING(NUMBER)";
            public const string NTSecDescString = "STRING(NT-SEC-DESC)";
            public const string IA5 = "STRING(IA5)";
            public const string GeneralizedTimeString = "STRING(GENERALIZED-TIME)";
            public const string CaseSensitiveString = "STRING(CASE SENSITIVE)"; 
            public const string ObjectReplicaLink= "OBJECT(REPLICA-LINK)";
            public const string ObjectPresentationAddress = "OBJECT(PRESENTATION-ADDRESS)";
            public const string ObjectORName = "OBJECT(OR-NAME)";
            public const string ObjectDSDN = "OBJECT(DS-DN)";
            public const string ObjectDNString = "OBJECT(DN-STRING)";
            public const string ObjectDNBinary = "OBJECT(DN-BINARY)";
            public const string ObjectAccessPoint = "OBJECT(ACCESS-POINT)";
            public const string Interval = "INTERVAL";
        }

        /// <summary>
        /// LDAP names of attributes on an attributeSchema object, which together set a custom
        /// attribute's ID, its oMSyntax and attributeSyntax pair, whether it holds one value, and
        /// its display name.
        /// </summary>
        public class CustomAttributeProperties
        {
            public const string ATTRIBUTE_ID = "attributeId";
            public const string OM_SYNTAX = "oMSyntax";
            public const string ATTRIBUTE_SYNTAX = "attributeSyntax";
            public const string IS_SINGLEVALUED = "isSingleValued";
            public const string LDAP_DISPLAY_NAME = "lDAPDisplayName";
        }

        public class Schema
        {
            public const string USER = "user";
            /// <summary>
            /// OrganizationalUnit and ATTRIBUTESCHEMA differ in case from the schema's
            /// organizationalUnit and attributeSchema, which LDAP still matches because class names
            /// compare without regard to case.
            /// </summary>
            public const string ORGANIZATIONAL_UNIT = "OrganizationalUnit";
            public const string GROUP = "group";
            public const string ATTRIBUTE_SCHEMA = "ATTRIBUTESCHEMA";
        }

        public class LDAP
        {
            public const string LDAP_PROTOCOL = "LDAP://";
            public const string LDAP_ROOTDSE_PATH = "LDAP://rootDSE";           
        }

        public static class General
        {
            public const string ATTACH_FOLDER_NAME = "Attach";
            public const string ATTACH_FILE_NAME = "Untitled";
            public const string EMAILID_VALIDATION_CHAR = "@";
            public const string ACCOUNT_EXPIRATION_DATE = "AccountExpirationDate";
            public const string SET_PASSWORD = "SetPassword";


            public const string OBJECT_CLASS = "objectClass";
            public const string OBJECT_CATEGORY = "objectCategory";
            public const string MS_EXCHANGE_SERVER = "msExchExchangeServer";
            public const string MS_EXCHANGE_STORAGE_GROUP = "msExchStorageGroup";
            public const string MS_EXCHANGE_PRIVATE_MDB = "msExchPrivateMDB";
            /// <summary>
            /// Lower-case spelling of sAMAccountName, as MAIL_NICKNAME is of mailNickname; LDAP
            /// treats each pair as one attribute.
            /// </summary>
            public const string SAM_ACCOUNT_NAME = "samaccountname";
            public const string MS_EXCHANGE_MAILBOX_GUID = "msExchMailboxGuid";
            public const string DISPLAY_NAME = "displayName";
            public const string DISTINGUISHED_NAME = "distinguishedName";
            /// <summary>
            /// proxyAddresses is multi-valued, and each entry starts with an address-type prefix
            /// such as SMTP below.
            /// </summary>
            public const string PROXY_ADDRESSES = "proxyAddresses";
            public const string MS_EXCHANGE_HOME_SERVER_NAME = "msExchHomeServerName";
            public const string MAIL_NICKNAME = "mailNickName";
            public const string HOMEMDB = "homeMDB";
            public const string LEGACY_EXCHANGE_DN = "legacyExchangeDN";
            public const string MAIL = "mail";
            public const string MDB_USE_DEFAULTS = "mDBUseDefaults";
            public const string MS_EXCHANGE_HOST_SERVERBL = "msExchHostServerBL";
            public const string SERIAL_NUMBER = "SerialNumber";
            public const string EXCHANGE_2010 = "Exchange 2010";
            public const string EXCHANGE_2007 = "Exchange 2007";
            public const string EXCHANGE_2003 = "Exchange 2003";
            public const string EXCHANGE_2013 = "Exchange 2013";
            /// <summary>
            /// In proxyAddresses an upper-case SMTP: prefix marks the primary SMTP address and
            /// lower-case smtp: marks secondary ones, so this casing matters.
            /// </summary>
            public const string SMTP = "SMTP:";
        }
    }

    
}
