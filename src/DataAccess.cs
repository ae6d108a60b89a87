/*
 * Exposes one named connection string from web configuration as a shared static field.
 */
using System.Web.Configuration;

namespace SOLLANOR
{
    public class DataAccess
    {
        /// <summary>
        /// Read once at class initialization; a missing entry throws on first use.
        /// </summary>
        public static string SqlCon1 =
            WebConfigurationManager.ConnectionStrings["WOWZYDevServer"].ConnectionString;
    }
}
