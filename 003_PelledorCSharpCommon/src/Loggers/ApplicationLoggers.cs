namespace Pelledor.CSharpCommon.Loggers
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Class ApplicationLoggers.
  /// Implements the <see cref="ILogger" />
  /// </summary>
  /// <seealso cref="ILogger" />
  public class ApplicationLoggers : ILogger
  {
    /// <summary>
    /// The singleton lock
    /// </summary>
    private static object singleton_lock;

    /// <summary>
    /// The instance
    /// </summary>
    private static ApplicationLoggers instance;

    /// <summary>
    /// The logers
    /// </summary>
    private List<ILogger> logers;

    /// <summary>
    /// Initializes static members of the <see cref="ApplicationLoggers" /> class.
    /// </summary>
    /// <exception cref="Exception">The instance could not be created.</exception>
    static ApplicationLoggers()
    {
      // The lock is created before the instance because the Instance getter locks on it.
      singleton_lock = new object();
      try
      {
        instance = new ApplicationLoggers();
      }
      catch (Exception ex)
      {
        // Any exception escaping a static constructor surfaces as a TypeInitializationException.
        // The constructor's inner exception is rethrown when present; otherwise a plain Exception
        // with only the message.
        if (ex.InnerException != null)
        {
          throw ex.InnerException;
        }

        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="ApplicationLoggers" /> class from being created.
    /// </summary>
    private ApplicationLoggers()
    {
      this.logers = new List<ILogger>();
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static ApplicationLoggers Instance
    {
      get
      {
        lock (singleton_lock)
        {
          return instance;
        }
      }
    }

    /// <summary>
    /// Adds the specified logger.
    /// </summary>
    /// <param name="logger">The logger.</param>
    public void Add(ILogger logger)
    {
      // Contains uses Equals, so adding the same logger twice is ignored and it never receives a
      // message twice.
      if (!this.logers.Contains(logger))
      {
        this.logers.Add(logger);
      }
    }

    /// <summary>
    /// Construct log message and write it.
    /// </summary>
    /// <param name="message">The message.</param>
    protected override void WriteImpl(string message)
    {
      // Loggers receive each message in the order they were added. A logger that throws stops
      // delivery to the loggers after it.
      foreach (ILogger LogHolder in this.logers)
      {
        LogHolder.Write(message);
      }
    }

    /// <summary>
    /// Construct log message and write it.
    /// <see cref="WriteWarning(string)"/>
    /// </summary>
    /// <param name="message">The message.</param>
    protected override void WriteWarningImpl(string message)
    {
      foreach (ILogger LogHolder in this.logers)
      {
        LogHolder.WriteWarning(message);
      }
    }

    /// <summary>
    /// Construct log message and write it.
    /// </summary>
    /// <param name="message">The message.</param>
    protected override void WriteErrorImpl(string message)
    {
      foreach (ILogger LogHolder in this.logers)
      {
        LogHolder.WriteError(message);
      }
    }

    /// <summary>
    /// Construct log message and write it.
    /// See <see cref="WriteError(Exception)"/>
    /// </summary>
    /// <param name="ex">The exception.</param>
    protected override void WriteErrorImpl(Exception ex)
    {
      foreach (ILogger LogHolder in this.logers)
      {
        LogHolder.WriteError(ex);
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or
    /// resetting unmanaged resources.
    /// </summary>
    public override void Dispose()
    {
      // This disposes every registered logger but keeps them in the list.
      foreach (ILogger LogHolder in this.logers)
      {
        LogHolder.Dispose();
      }
    }
  }
}
