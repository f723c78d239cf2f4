/*
 * Declares adding SQL text and reading results as a DataSet or an ArrayList.
 */
using System.Collections;
using System.Data;
using System.Data.Odbc;

namespace Watchdog.DB
{
    public interface IQueryExecutable
    {
        DataSet SelectRow();
        ArrayList SelectRows();
        void AddSelectQuery(string sql);
    }
}
