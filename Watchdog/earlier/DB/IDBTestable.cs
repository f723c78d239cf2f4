/*
 * Declares a database check that returns success, a message and a numeric result.
 */
using System.Data.Odbc;
using System.Text;

namespace Watchdog.DB
{
    public interface IDBTestable
    {
        bool Run(out StringBuilder msg, ref double result);
    }
}
