/*
 * Buffers alert lines in memory and writes each batch as a new GUID-named Unicode text file in the
 * configured queue directory. Write flushes when the last recorded flush is over five minutes old,
 * while the pulse callback and Shutdown flush unconditionally. All access to the pending list is
 * under a lock on that list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.IO;
using System.Globalization;

namespace LibWatchdog
{
  /// <summary>
  ///  Collects alert messages and writes them in batches to queue files.
  /// </summary>
  public class AlarmReporter
  {
    const int QUEUE_FLUSH_INTERVAL = 5; //minutes

    /// <summary>
    /// Shared instance exposed through Default; the constructor does not assign it.
    /// </summary>
    static AlarmReporter _default;
    string _queueDir;
    DateTime _lastPendingQueueWrite;
    List<string> _pendingQueue = new List<string>();

    public AlarmReporter(Pulse pulse)
    {

      _queueDir = Config.Default.AlertQueueDir;
      if (!Directory.Exists(_queueDir)) {
        Directory.CreateDirectory(_queueDir);
      }

      pulse.Register(onPulse, null);
    }

    public static AlarmReporter Default
    {
      get { return _default; }
      set { _default = value; }
    }

    private bool onPulse(object state, int elapsed)
    {
      //if it's 5 minutes, flush the queue
      if (elapsed > QUEUE_FLUSH_INTERVAL * 60 * 1000) {
        FlushQueue();
        return true;
      }
      return false;
    }

    public void Write(TraceHelp.ApplicationID app, string message)
    {
      string line = string.Format(CultureInfo.InvariantCulture,
        "{0}\t{1}", app, message);
      lock (_pendingQueue) {
        _pendingQueue.Add(line);

        //Every few minutes, write the pending queue
        if (DateTime.Now.AddMinutes(-QUEUE_FLUSH_INTERVAL) > _lastPendingQueueWrite) {
          if (flushQueue()) {
            _lastPendingQueueWrite = DateTime.Now;
          }
        }
      }
    }
    public void Shutdown()
    {
      FlushQueue();
    }

    private void FlushQueue()
    {
      lock (_pendingQueue) {
        flushQueue();
        // The timestamp is updated even when the write failed, unlike in Write.
        _lastPendingQueueWrite = DateTime.Now;
      }
    }
    private bool flushQueue()
    {
      // An empty queue counts as a successful flush and creates no file.
      if (_pendingQueue.Count == 0) {
        return true;
      }

      //write to a new queue file with a new UID
      string fn = string.Format(CultureInfo.InvariantCulture,
                      "{0}\\{1}.txt",_queueDir, Guid.NewGuid().ToString());
      try {
        using (TextWriter writer = new StreamWriter(
                    new FileStream(fn, FileMode.Create, FileAccess.Write, FileShare.None),
                    Encoding.Unicode)
                ) {
          foreach (string line in _pendingQueue) {
            writer.WriteLine(line);
          }
        }
        // Cleared only after the writer is disposed, so on an exception the lines stay queued.
        _pendingQueue.Clear();
      }
      catch (Exception e) {
        TraceHelp.Default.Write(TraceHelp.Channel.General, TraceHelp.Event.Error, "flushQueue\tException caught\t{0}", e.ToString());
        return false;
      }
      return true;
    }
  }
}
