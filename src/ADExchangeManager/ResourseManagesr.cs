/*
 * Holds one shared resource manager for the assembly's localized strings; ResourceStrManager stays
 * null until GetResourseClass has run.
 */
using SYSLocalLibrary;

namespace TORTEZA.ADExchangeManager
{
  public static   class ResourseManagesr
    {
      public static  ClassResourceManager ResourceStrManager;

      public static void GetResourseClass()
      {
          ResourceStrManager = new ClassResourceManager("ADExchangeManager.resource.resource", typeof(ResourseManagesr).Assembly);
      }
    }
}
