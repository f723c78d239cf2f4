using MySql.Data.MySqlClient;

using Watchdog.DB;

namespace Watchdog.DB
{
}
