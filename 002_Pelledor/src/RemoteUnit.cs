/*
 * Abstract base for a remote unit that holds identity strings, a configuration and a
 * UnitConnection, and forwards Connect, Disconnect and Connected to that connection. Subclasses
 * supply firmware upgrade, message parsing and FillVersion, which Version calls lazily on first
 * read. Long work runs on a thread started by LongPeriodTaskBegin and joined by LongPeriodTaskEnd.
 * The settings, log, reset and heartbeat members are overridable defaults that do nothing or
 * return false or null.
 */
using System;
using System.Threading;
using Pelledor.CSharpCommon;

namespace Pelledor
{
    public abstract class RemoteUnit
    {
        private string m_name;
        private string m_serial_number;
        private string m_type;
        private string m_friendly_name;
        /// <summary>
        /// Set to true by each LongPeriodTaskBegin and returned by LongPeriodTaskEnd.
        /// </summary>
        private bool LongPeriodResult;
        private const int TIMEOUT_UPDATE_SEC = 60;
        /// <summary>
        /// Guards the lazy fill in Version, so concurrent first reads cannot both call FillVersion
        /// while version is still null.
        /// </summary>
        private object lock_version = new object();

        protected bool enableHeartBeatSentinal = false;
        protected RemoteUnitVersion version;
        private UnitConfiguration m_configuration;
        private UnitConnection m_unit_connection;
        private Thread connectionThreadTask;
        private CSharpCommon.IProgress progress;
        private CSharpCommon.IConsole console;

        #region Public Properties

        public virtual string Name
        {
            get => m_name;
            set => m_name = value;
        }

        public virtual string serialNumber
        {
            get => m_serial_number;
            set => m_serial_number = value;
        }

        public string Type
        {
            get => m_type;
            private set => m_type = value;
        }

        public string FriendlyName
        {
            get => m_friendly_name;
            private set => m_friendly_name = value;
        }

        public bool EnableHeartBeatSentinal
        {
            get { return enableHeartBeatSentinal; }
            set { enableHeartBeatSentinal = value; }
        }

        #endregion

        #region Firmware Upgrade

        public void UpdateFirmware(string file, IProgress progress, IConsole console)
        {
            UpdateFirmware(file, progress, console, true);
        }

        public void UpdateFirmware(string filename)
        {
            UpdateFirmware(filename, new DummyIProgress(), new DummyIConsole());
        }

        public abstract void UpdateFirmware(string filename, IProgress progress, IConsole console, bool waitForResponce);

        #endregion

        #region Version

        protected abstract void FillVersion();

        #endregion

        #region Messages

        public abstract void ParseMessage(byte[] data, int messageLength);

        #endregion

        #region Configuration
        
        /// <summary>
        /// The default does nothing; the parameterless Reset passes ResetLevel_E.Application here.
        /// </summary>
        public virtual void Reset(ResetLevel_E level)
        {
        }

        public void Reset()
        {
            Reset(ResetLevel_E.Application);
        }

        public RemoteUnitVersion Version
        {
            // FillVersion is expected to assign the protected version field; if it leaves the
            // field null, the next read calls it again.
            get
            {
                lock (lock_version)
                {
                    if (version == null)
                        FillVersion();
                    return version;
                }
            }
        }

        public UnitConfiguration Configuration
        {
            get => m_configuration;
            set => m_configuration = value;
        }

        public virtual void SetDefaultUnitSettings()
        {
        }

        public virtual bool SaveUnitSettings(UnitConfiguration newConfiguration)
        {
            return false;
        }

        public virtual void SaveUnitSettings()
        {
        }

        public virtual void LoadUnitSettings()
        {
        }

        /// <summary>
        /// The default returns null, not an empty array; the one-argument overload passes refetch
        /// as true.
        /// </summary>
        public virtual string[] GetUnitLogs(LogTypes type, bool refetch)
        {
            return null;
        }

        public string[] GetUnitLogs(LogTypes type)
        {
            return GetUnitLogs(type, true);
        }

        #endregion

        #region LongPeriod Tasks
        /// <summary>
        /// Stores the progress and console sinks, using dummies when null, resets the result flag
        /// and runs threadFunc on a new thread. Pair each call with LongPeriodTaskEnd, because the
        /// thread and both sinks are single fields that a second Begin overwrites.
        /// </summary>
        protected void LongPeriodTaskBegin(CSharpCommon.IProgress progress, CSharpCommon.IConsole console, ParameterizedThreadStart threadFunc, params object[] list)
        {
            this.progress = progress ?? new DummyIProgress();
            this.console = console ?? new DummyIConsole();
            this.progress.Max = 90;
            LongPeriodResult = true;
            // The params array reaches threadFunc as its one object argument.
            connectionThreadTask = new Thread(threadFunc.Invoke);
            connectionThreadTask.Start(list);
        }

        protected bool LongPeriodTaskEnd()
        {
            // Needs a prior LongPeriodTaskBegin; it blocks until the worker returns, then signals
            // completion before reading the result.
            connectionThreadTask.Join();
            progress.OnProcessDone();
            return LongPeriodResult;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The chained constructor first sets FriendlyName to an empty string, and this body
        /// replaces it with the runtime class name, so a subclass named Foo gets FriendlyName
        /// "Foo".
        /// </summary>
        public RemoteUnit(string type) : this(type, "")
        {
            m_type = type;
            FriendlyName = GetType().Name;
        }

        public RemoteUnit(string type, string friendlyName)
        {
            m_type = type;
            FriendlyName = friendlyName;
        }
        #endregion

        #region Connection

        public UnitConnection UnitConnection
        {
            get => m_unit_connection;
            set => m_unit_connection = value;
        }

        /// <summary>
        /// UnitConnection must be assigned before Connect, Disconnect or Connected is used, since
        /// each of them dereferences it.
        /// </summary>
        public virtual bool Connect()
        {
            return UnitConnection.Connect();
        }

        public virtual void Disconnect()
        {
            UnitConnection.Disconnect();
        }

        public virtual void SetHeartBeat(int Rate)
        {
        }

        public virtual void ClearHeartBeat()
        {
        }

        public virtual bool Connected
        {
            get { return UnitConnection.Connected; }
        }

        #endregion
    }
}
