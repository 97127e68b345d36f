/*
 * Holds four oracle IDs, each created with register set to false. T7 is the ID that T7Oracle gives
 * its oracle and then checks in every hook.
 */
using MoreSlugcats;

namespace Desiccation.Enums 
{
    public class DOracle
    {
        public static readonly Oracle.OracleID T7 = new Oracle.OracleID("T7", false);
        public static readonly Oracle.OracleID YSS = new Oracle.OracleID("YSS", false);
        public static readonly Oracle.OracleID GW = new Oracle.OracleID("GW", false);
        public static readonly Oracle.OracleID CW = new Oracle.OracleID("CW", false);
    }
    
}
