/*
 * Kinds of query for DBHelper.QueryDataStore; only Select reads rows back.
 */
namespace AldaLix
{
    public enum QueryTypeEnum
    {
        Select,
        Insert,
        Update,
        Delete
    }
}
