using System;
using System.Configuration;
using System.Text;
using System.Resources;
using System.Reflection;
using SYSLocalLibrary ;

namespace TORTEZA.ADExchangeManager
{
    public class ADResourseMapper
    {
        /// <summary>
        /// Read once, when the type is first used, and null if the Language key is missing.
        /// GetString below reads the setting itself, so assigning SelectedLanguage does not change
        /// its result.
        /// </summary>
        public static  string str_SelectedLanguage = ConfigurationManager.AppSettings["Language"];
        public static  String SelectedLanguage 
        {
            get { return str_SelectedLanguage; }
            set { str_SelectedLanguage = value;}
        }
        public ADResourseMapper()
        {
        }
    }
    /// <summary>
    /// This class has only one static method called GetString(). This method is used to get a localized 
    /// string based on the passed resource ID.
    /// </summary>
    public class ResourceFetcher
    {
        public static ClassResourceManager LocalManager = new ClassResourceManager("ADExchangeManager.resource.resource", typeof(ResourceFetcher).Assembly);
        /// <summary>
        /// This static method requires only one string argument representing the Resource Id.
        /// It returns the string for the passed resource ID in the language set in the application
        /// settings, or the resource ID itself when no localized string is found.
        /// </summary>
        /// <param name="p_name">Resource ID</param>
        /// <returns></returns>
        public static string GetString(string p_name)
        {
            // Requires a Language entry in the application settings. Without one, ToString() on
            // null throws NullReferenceException.
            String l_strLocalizeValue = LocalManager.GetString(p_name, ConfigurationManager.AppSettings["Language"].ToString());
            if (l_strLocalizeValue == null)
                l_strLocalizeValue = p_name;
            return l_strLocalizeValue;
        }
    }
}
