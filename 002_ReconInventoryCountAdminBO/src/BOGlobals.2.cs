using System.Data.SqlClient;

namespace ReconInventoryCountAdminBO
{
	public static class BOGlobals
	{
		public static SqlConnection										conn;
		public static SqlTransaction									trans;
		public static bool												gbInTransaction = false;
		public static bool												gbTransactionError = false;

		public static string											gsServer;
		public static string											gsDatabase;
		public static string											gsUser;
		public static string											gsPassword;
		public static int												glUID = 0;
	}
}
