/*
 * Shared state for every business object: one static connection and transaction, the login details
 * and the default user id, plus month, rounding and tab-list helpers.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;

namespace ReconInventoryCountAdminBO
{
    public static class BOGlobals
    {
        public static System.Data.SqlClient.SqlConnection conn;
        public static System.Data.SqlClient.SqlTransaction trans;

        public static bool gbInTransaction = false;
        public static bool gbTransactionError = false;

        public static string gsServer;
        public static string gsDatabase;
        public static string gsUser;
        public static string gsPassword;
        public static int glUID = 0;

        public static Guid GUID_ZERO;

        public static int GetMonthDifference(DateTime startDate, DateTime endDate)
        {
            // November against January of the year before gives 12 + 10 = 22; swapping the two
            // dates gives -22, which Abs turns into 22.
            int monthsApart = Math.Abs(12 * (startDate.Year - endDate.Year) + (startDate.Month - endDate.Month));
            return monthsApart;
        }

        public static decimal CALSALORRoundCurrency(decimal amount)
        {
            // decimal.Round defaults to banker's rounding, so 2.345 gives 2.34 while 2.355 gives
            // 2.36.
            return decimal.Round(amount, 2);
        }  

        /// <summary>The values of an insert list with {tab} between them; a ", " inside a quoted value stays.</summary>
        internal static string TabValues(string sValues)
        {
            // A quoted run, escaped '' included, is matched whole and kept, so only a ", " between
            // values becomes {tab}: "'a, b', 7" gives "'a, b'{tab}7".
            return Regex.Replace(sValues, "('[^']*')+|, ", m => m.Value == ", " ? "{tab}" : m.Value);
        }
    }
}
