// Stand-in for what the x86-64-only SQLite.Interop build of System.Data.SQLite gives its EF6 provider:
// a provider manifest made without SQLiteConnection.ParseConnectionString, and the SQL function last_rows_affected().
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace ECommerceVersionFinal
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", new SQLiteServices());
            SQLiteConnection.Changed += (sender, e) =>
            {
                var connection = (SQLiteConnection)sender;
                if (e.EventType == SQLiteConnectionEventType.Opened)
                    connection.BindFunction(new SQLiteFunctionAttribute("last_rows_affected", 0, FunctionType.Scalar), (SQLiteInvokeDelegate)((name, args) => connection.Changes), null);
            };
        }
    }

    class SQLiteServices : DbProviderServices
    {
        static readonly DbProviderServices provider = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree) => provider.CreateCommandDefinition(manifest, tree);

        protected override string GetDbProviderManifestToken(DbConnection connection) => provider.GetProviderManifestToken(connection);

        protected override DbProviderManifest GetDbProviderManifest(string token)
        {
            var type = typeof(SQLiteProviderFactory).Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest");
            // The token is ignored here, and the manifest is built without running
            // SQLiteProviderManifest's constructor; in System.Data.SQLite, that constructor reads
            // the token.
            var manifest = FormatterServices.GetUninitializedObject(type);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(Hidden, null, new[] { typeof(XmlReader) }, null).Invoke(manifest, new[] { type.GetMethod("GetProviderManifest", Hidden).Invoke(null, null) });
            return (DbProviderManifest)manifest;
        }
    }
}
