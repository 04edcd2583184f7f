// Stand-in for the maker's resource library (SYSLocalLibrary), which can't be had: only what
// ADResourseMapper and ResourseManagesr call. It hands on to System.Resources.ResourceManager.
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
    public class ClassResourceManager
    {
        private readonly ResourceManager m_objManager;

        public ClassResourceManager(string p_strBaseName, Assembly p_objAssembly)
        {
            m_objManager = new ResourceManager(p_strBaseName, p_objAssembly);
        }

        /// <summary>The named string in the given culture (or its neutral fallback); null for an unknown name.</summary>
        public string GetString(string p_strName, string p_strLanguage)
        {
            return m_objManager.GetString(p_strName, CultureInfo.GetCultureInfo(p_strLanguage));
        }
    }
}
