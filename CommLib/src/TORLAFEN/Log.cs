/*
 * Buffers log lines from any thread in a queue and writes them to a daily file from one background
 * thread. The back end is replaceable. Log filters each line by severity and forwards it to the
 * current ILogImpl. The built-in implementation stamps each entry with the caller's logical thread
 * name and an ExactTime timestamp on the calling thread, then enqueues it. Its Logger thread
 * dequeues entries, echoes non-debug ones to the console and appends all of them to the file.
 * Start must run before entries are accepted, and Stop drains the queue, joins the thread and
 * closes the file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;

namespace TORLAFEN
{
  public class Log
  {
    /// <summary>
    /// Every static call forwards to whichever implementation is held here; Initialize replaces it.
    /// </summary>
    static private ILogImpl LogImpl = new InternalLogImpl();
    public static bool WritePerformanceInfo = false;
    /// <summary>
    /// Severities written: a line is written only when bit (1 &lt;&lt; (int)severity) is set; all by default.
    /// </summary>
    public static int SeverityMask = -1;
    const string logpath = "Log";

    /// <summary>
    /// Set per thread to group entries under a name other than the thread's own Name; a null or
    /// empty value falls back to Thread.Name.
    /// </summary>
    [ThreadStatic]
    public static string CurrentLogicalThread;
    private static string LogicalThreadName
    {
      get
      {
        if (String.IsNullOrEmpty(CurrentLogicalThread))
        {
          return Thread.CurrentThread.Name;
        }
        return CurrentLogicalThread;
      }
    }

    public static void Initialize(ILogImpl logImpl)
    {
      // The old implementation is stopped first, so its queue is drained and its file closed. The
      // new one is not started here, so Start must follow.
      LogImpl.Stop();
      LogImpl = logImpl;
    }

    public static void Start()
    {
      Start(logpath);
    }

    public static void Start(string path)
    {
      LogImpl.Start(path);
    }

    public static void Stop()
    {
      LogImpl.Stop();
    }                                                   

    /// <summary>
    /// デバッグ出力
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    public static void WriteLine(string format, params object[] args)
    {
      WriteLine(Severity.Dbg, format, args);
    }

    public static void WriteLine(Severity severity, string format, params object[] args)
    {
      // The bit index is the enum value: Dbg is bit 1, Prf is bit 2 and Err is bit 4. A mask of 5
      // therefore passes Dbg and Err and drops Prf.
      if ((SeverityMask & (1 << (int)severity)) == 0)
      {
        return;
      }
      // Performance entries need both their mask bit and this flag.
      if (severity == Severity.Prf && WritePerformanceInfo == false)
      {
        return;
      }
      LogImpl.WriteLine(severity, format, args);
    }

    private class InternalLogImpl : ILogImpl
    {
      public class LogItem
      {
        public Severity Severity;
        public string Message;
        public string ThreadName;
        public DateTime Timestamp;

        public LogItem(Severity severity, string message)
        {
          this.Severity = severity;
          this.Message = message;
          // Captured here, on the caller's thread, because the logger thread that later writes the
          // item has its own name. The fallback below gives unnamed threads a label.
          this.ThreadName = LogicalThreadName;
          if (String.IsNullOrEmpty(ThreadName))
          {
            ThreadName = "System #" + Thread.CurrentThread.GetHashCode().ToString();
          }
          // The timestamp is taken at enqueue time, so written times reflect when callers logged,
          // not when the writer caught up.
          this.Timestamp = ExactTime.Now;
        }
      }

      object SyncRoot = new object();
      SyncQueue<LogItem> m_que = new SyncQueue<LogItem>();
      TextWriter m_writer;
      string ProcName = String.Empty;
      DateTime m_date;
      string logpath = Log.logpath;
      /// <summary>
      /// Read by callers and by the logger thread. True means WriteLine drops entries and the
      /// thread loop ends once the queue is empty.
      /// </summary>
      volatile bool m_stopped = true;
      Thread m_Thread;

      public void Start(string path)
      {
        // When already running, only the path changes; it takes effect at the next day rollover in
        // createFile.
        logpath = path;
        if (!m_stopped) return;

        System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
        ProcName = Path.GetFileNameWithoutExtension(proc.MainModule.FileName);
        createFile(DateTime.Today);
        m_Thread = new Thread(new ThreadStart(ThreadProc));
        m_Thread.IsBackground = true;
        m_Thread.Priority = ThreadPriority.BelowNormal;
        m_Thread.Name = "Logger";
        m_Thread.Start();
      }

      private void createFile(DateTime date)
      {
        if (m_writer != null)
        {
          m_writer.Close();
        }

        m_date = date;
        if (!Directory.Exists(logpath))
        {
          Directory.CreateDirectory(logpath);
        }

        string basename = Path.Combine(logpath, ProcName + m_date.ToString("yyyyMMdd"));
        string path = basename;
        // Opens the base name first, then _1 through _9 when opening throws, for ten attempts in
        // all. If every attempt fails, m_stopped ends true and logging stays off.
        for (int i = 0; i < 10; )
        {
          try
          {
            m_writer = new StreamWriter(path + ".log", true, System.Text.Encoding.ASCII);
            m_stopped = false;
          }
          catch
          {
            path = string.Format("{0}_{1}", basename, ++i);
            continue;
          }
          return;
        }
        m_stopped = true;
      }

      public void Stop()
      {
        m_stopped = true;
        // Joins only a thread that has been started. The thread loop keeps going until the queue
        // is empty, so Join waits until queued entries are written.
        if (m_Thread != null && (m_Thread.ThreadState & System.Threading.ThreadState.Unstarted) != System.Threading.ThreadState.Unstarted)
        {
          m_Thread.Join();
        }
        if (m_writer != null)
        {
          m_writer.Flush();
          m_writer.Close();
        }
      }

      public void WriteLine(Severity severity, string format, params object[] args)
      {
        if (m_stopped) return;
        try
        {
          // With no args the format is used as-is, so braces in a plain message cannot raise a
          // FormatException.
          string message = args.Length == 0 ? format : String.Format(format, args);
          m_que.Enqueue(new LogItem(severity, message));
        }
        catch (Exception ex)
        {
          // A bad format still produces an entry, carrying the exception, the raw format and the
          // argument count.
          m_que.Enqueue(new LogItem(severity, String.Format("log error {0} : format {1}, params {2}", ex, format, args.Length)));
        }
      }

      private void ThreadProc()
      {
        // Keeps looping while running or while entries remain, which is what lets Stop flush the
        // backlog.
        while (!m_stopped || m_que.Count > 0)
        {
          try
          {
            LogItem item;
            if ((item = m_que.Dequeue(10)) != null)
            {
              Process(item.Severity, item.Message, item.ThreadName, item.Timestamp);
            }
          }
          catch (Exception ex)
          {
            Console.WriteLine("Log exception: {0}", ex);
            // Pauses after a failure so a repeating error does not spin the thread.
            Thread.Sleep(100);
          }
        }
      }

      private void Process(Severity severity, string message, string tname, DateTime timestamp)
      {
        if (severity != Severity.Dbg)
        {
          Console.WriteLine("{0}\t{1}\t{2}", timestamp.ToString("HH:mm"), severity, message);
        }
        // The first entry whose timestamp falls on a new day closes the current file and opens
        // that day's file.
        if (m_date.Date != timestamp.Date)
        {
          createFile(timestamp.Date);
        }
        // CR and LF become tabs so each entry stays on one line.
        m_writer.WriteLine("{0}\t{1}\t{2}\t{3}", timestamp.ToString("HH:mm:ss.fff"), severity, tname, message.Replace('\r', '\t').Replace('\n', '\t'));
        m_writer.Flush();
      }
    }
  }

  /// <summary>
  /// Current datetime with exact resolution.
  /// Cannonical DateTime.Now only returns the non-exact time, which resolution is about 16ms (not suitable for system log timestamp).
  /// </summary>
  public static class ExactTime
  {
    private static DateTime reftime;
    private static Stopwatch sw;

    /// <summary>
    /// Pairs one DateTime.Now reading with a stopwatch. Now adds the elapsed time to that reference
    /// to get finer steps than DateTime.Now gives.
    /// </summary>
    static ExactTime()
    {
      sw = new Stopwatch();
      reftime = DateTime.Now;
      sw.Start();
    }

    public static DateTime Now
    {
      get
      {
        lock (sw)
        {
          // Re-reads the system clock once a minute so stopwatch drift and clock changes do not
          // build up. Stopwatch is not thread-safe, so every read and reset happens inside the
          // lock.
          if (sw.Elapsed > TimeSpan.FromMinutes(1.0))
          {
            reftime = DateTime.Now;
            sw.Reset(); 
            sw.Start();
            return reftime;
          }

          return reftime + sw.Elapsed;
        }
      }
    }
  }

  public interface ILogImpl
  {
    void Start(string path);
    void Stop();
    void WriteLine(Severity severity, string format, params object[] args);
  }

  public enum Severity
  {
    Dbg,
    Prf,
    Err
  }
}
