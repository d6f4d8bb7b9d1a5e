// Stand-in for WMI (System.Management), used when not building on Windows. It has only the
// members that WmiHelper and ComPortInfo call, and answers them from the registry, where a
// plugged-in USB device has its instance key under
// HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\<id>\<instance> (FriendlyName value), as
// Windows keeps it. Under Mono that registry is files under $MONO_REGISTRY_PATH/LocalMachine.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

namespace System.Management
{
    public enum ImpersonationLevel { Impersonate = 3 }

    public enum AuthenticationLevel { Default = 0 }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementPath
    {
        public ManagementPath(string path) { Path = path; }
        public string Path { get; set; }
    }

    /// <summary>
    /// The local machine's namespace; Connect has nothing to reach, the registry is local.
    /// </summary>
    public class ManagementScope
    {
        public ManagementScope() { Options = new ConnectionOptions(); }
        public ManagementScope(string path) : this() { Path = new ManagementPath(path); }
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }
        public void Connect() { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query) { QueryString = query; }
        public string QueryString { get; set; }
    }

    public class WqlEventQuery
    {
        public string EventClassName { get; set; }
        public TimeSpan WithinInterval { get; set; }
        public string Condition { get; set; }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get { object value; return properties.TryGetValue(propertyName, out value) ? value : null; }
            set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectCollection
    {
        private readonly List<ManagementBaseObject> items;
        internal ManagementObjectCollection(List<ManagementBaseObject> items) { this.items = items; }
        public IEnumerator<ManagementBaseObject> GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>
    /// Answers "SELECT * FROM Win32_PnPEntity [WHERE DeviceID LIKE '...']" with one entry per USB
    /// instance key: DeviceID USB\ID\INSTANCE, Caption = FriendlyName, Status OK.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { this.query = query; }

        public ManagementObjectCollection Get()
        {
            List<ManagementBaseObject> result = new List<ManagementBaseObject>();
            Match m = Regex.Match(query.QueryString,
                @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(\s+WHERE\s+DeviceID\s+LIKE\s+'([^']*)')?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ArgumentException("Invalid query: " + query.QueryString);
            if (!string.Equals(m.Groups[1].Value, "Win32_PnPEntity", StringComparison.OrdinalIgnoreCase))
                return new ManagementObjectCollection(result);

            Regex like = null;
            if (m.Groups[3].Success)
            {
                // WQL LIKE: % is any run of characters, _ one character; case is ignored.
                string pattern = "^" + Regex.Escape(m.Groups[3].Value).Replace("%", ".*").Replace("_", ".") + "$";
                like = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            foreach (string[] device in UsbRegistry.Devices())
            {
                string deviceId = @"USB\" + device[0].ToUpper() + @"\" + device[1].ToUpper();
                if (like != null && !like.IsMatch(deviceId))
                    continue;
                ManagementBaseObject entry = new ManagementBaseObject();
                entry["DeviceID"] = deviceId;
                entry["Caption"] = device[2];
                entry["Status"] = "OK";
                result.Add(entry);
            }
            return new ManagementObjectCollection(result);
        }

        public void Dispose() { }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(string instance) { Instance = instance; }
        /// <summary>The USB instance key (ID\INSTANCE) that came or went.</summary>
        public string Instance { get; private set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// For __InstanceCreationEvent and __InstanceDeletionEvent: looks at the USB instance keys
    /// every WithinInterval and raises EventArrived for each key that came (creation) or went
    /// (deletion) since the last look.
    /// </summary>
    public class ManagementEventWatcher
    {
        private readonly WqlEventQuery query;
        private Timer timer;
        private HashSet<string> known;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query) { this.query = query; }

        public void Start()
        {
            bool creation = query.EventClassName == "__InstanceCreationEvent";
            if (!creation && query.EventClassName != "__InstanceDeletionEvent")
                throw new NotSupportedException("Event class " + query.EventClassName);
            known = Snapshot();
            int period = (int)query.WithinInterval.TotalMilliseconds;
            timer = new Timer(state => Look(creation), null, period, period);
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        private void Look(bool creation)
        {
            HashSet<string> now = Snapshot();
            HashSet<string> changed = new HashSet<string>(creation ? now : known);
            changed.ExceptWith(creation ? known : now);
            known = now;
            foreach (string instance in changed)
            {
                EventArrivedEventHandler handler = EventArrived;
                if (handler != null)
                    handler(this, new EventArrivedEventArgs(instance));
            }
        }

        private static HashSet<string> Snapshot()
        {
            HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string[] device in UsbRegistry.Devices(false))
                keys.Add(device[0] + @"\" + device[1]);
            return keys;
        }
    }

    /// <summary>
    /// The instance keys under Enum\USB: { id, instance, FriendlyName }.
    /// </summary>
    internal static class UsbRegistry
    {
        // Mono's registry keys may not be used by two threads at once: closing one key drops the
        // handle of another open on the same folder. The watchers' timers and searches take turns.
        private static readonly object registryLock = new object();

        public static List<string[]> Devices(bool readNames = true)
        {
            List<string[]> devices = new List<string[]>();
            lock (registryLock)
            using (RegistryKey usb = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB"))
            {
                if (usb == null)
                    return devices;
                foreach (string id in usb.GetSubKeyNames())
                {
                    using (RegistryKey idKey = usb.OpenSubKey(id))
                    {
                        if (idKey == null)
                            continue;
                        foreach (string instance in idKey.GetSubKeyNames())
                        {
                            string friendlyName = null;
                            if (readNames)
                            {
                                using (RegistryKey instanceKey = idKey.OpenSubKey(instance))
                                {
                                    friendlyName = instanceKey == null ? null : instanceKey.GetValue("FriendlyName") as string;
                                }
                            }
                            devices.Add(new[] { id, instance, friendlyName });
                        }
                    }
                }
            }
            return devices;
        }
    }
}
