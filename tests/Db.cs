using System.Data.SqlClient;
using Lanrovo;

namespace Tests
{
    /// <summary>One database for the run, made by the code's own setup calls.</summary>
    static class Db
    {
        static Datasource shared;

        /// <summary>Whether ConnectToDatabase found SiDb on the emptied server.</summary>
        public static bool FoundOnNewServer;

        public static Datasource Fresh()
        {
            if (shared != null) shared.CloseDatabase();
            SqlConnection.ClearAllPools();
            Screen.Run(() =>
            {
                shared = new Datasource();
                shared.ExecSql("DROP DATABASE SiDb;"); // an empty server
                FoundOnNewServer = shared.ConnectToDatabase();
                shared.CreateNewDb();
                shared.CreateTables();
            });
            return shared;
        }

        public static Datasource Shared
        {
            get { return shared ?? Fresh(); }
        }
    }
}
