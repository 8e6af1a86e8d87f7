/*
 * Lists four outcomes a database migration run can end with.
 */
namespace JalneTec.RalriTia.DataAccess;

public enum MigrationResults
{
    Migrated,
    KeptOldSchema,
    RecreatedDatabase,
    Failed
}
