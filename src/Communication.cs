using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ObroMex
{
    /// <summary>
    /// Handle printer communications. This class initializes the backend communications manager. This class is required to be created first in all applications.
    /// </summary>
    public class Communication : IDisposable
    {
        /// <summary>
        /// Set once cleanup has run, so a second Dispose or the finalizer does not repeat the
        /// native cleanup call.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Creates a communications instance
        /// </summary>
        public Communication()
        {
            // Every class in this file calls CommonInit before its own init call and passes the
            // result to HandleError. Keep that order when adding a new link type.
            NativeMethods.CommonInit();
            int error;
            error = NativeMethods.idlInitCommunication();
            NativeMethods.HandleError(error);
        }

        /// <summary>
        /// Runs the native cleanup if Dispose was never called.
        /// </summary>
        ~Communication()
        {
            Dispose(false);
        }


        /// <summary>
        /// Disposes this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose has already run the cleanup, so the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles dispose cleanup.
        /// </summary>
        /// <param name="disposing">Indicates whether the function has been called directly
        /// or not. If true, managed and unmanaged resources 
        /// can be disposed. If false, only unmanaged resources can be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                }

                // Release unmanaged resources.
                int error;
                // The native cleanup runs on both the Dispose path and the finalizer path.
                error = NativeMethods.idlCleanupCommunication();
                NativeMethods.HandleError(error);
            }

            disposed = true;
        }

        /// <summary>
        /// Automatic communication detection class. Allows users to query multiple communication
        /// ports at the same time and inform the user which port has valid data. Each port
        /// must be added to this instance using the AddStream function prior to being used.
        /// All squential read calls will search for data on the last detected port and switch
        /// only after a timeout has elapsed without data.
        /// </summary>
        public class Autohunt : IDisposable
        {
            /// <summary>
            /// Last stream that returned data. It is null until the first successful search, and
            /// null again after that stream is removed.
            /// </summary>
            private System.IO.Stream selectedStream = null;
            private bool disposed = false;
            /// <summary>
            /// Both values are in milliseconds. waitDuration is the poll interval within the
            /// timeout, and SwitchTimeout keeps it at one tenth of the timeout. The defaults of
            /// 1000 and 100 already match.
            /// </summary>
            private int switchTimeout = 1000;

            private int waitDuration = 100;
            private List<System.IO.Stream> streams = new List<Stream>();

            /// <summary>
            /// Creates the autohunting subsystem
            /// </summary>
            public Autohunt()
            {
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComAutohunt();
                NativeMethods.HandleError(error);
            }


            /// <summary>
            /// Timeout when switching between ports if not data is available on the selected port
            /// Defaults to 1000msec
            /// </summary>
            public int SwitchTimeout
            {
                set
                {
                    switchTimeout = value;

                    // For 1000 the poll interval is 100 ms, giving about ten polls before
                    // switching. Below 10 the interval equals the timeout, because one tenth would
                    // round down to 0 (for example 9 / 10 = 0). Negative values are not rejected
                    // here and reach Thread.Sleep in Read as set.
                    if (switchTimeout >= 10)
                    {
                        waitDuration = switchTimeout / 10;
                    }
                    else
                    {
                        waitDuration = switchTimeout;
                    }
                }

                get
                {
                    return switchTimeout;
                }
            }

            /// <summary>
            /// Selected stream. This is the last stream that data was read from
            /// </summary>
            public System.IO.Stream SelectedStream
            {
                get
                {
                    return selectedStream;
                }
            }

            ~Autohunt()
            {
                Dispose(false);
            }

            /// <summary>
            /// Disposes this instance
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Handles dispose cleanup.
            /// </summary>
            /// <param name="disposing">Indicates whether the function has been called directly
            /// or not. If true, managed and unmanaged resources 
            /// can be disposed. If false, only unmanaged resources can be disposed.
            /// </param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    int error;
                    error = NativeMethods.idlCleanupComAutohunt();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }

            /// <summary>
            /// Adds a communication stream to this instance
            /// </summary>
            /// <param name="stream">Stream to add</param>
            public void AddStream(System.IO.Stream stream)
            {
                // The list also serves as the lock for Read and Write. Adding therefore waits
                // until any Read in progress returns, which can take two full SwitchTimeout
                // periods plus polling time.
                lock (streams)
                {
                    // Both null and the same stream twice are accepted. The search in Read visits
                    // entries in the order they were added.
                    streams.Add(stream);
                }
            }

            /// <summary>
            /// Adds a communication stream to this instance
            /// </summary>
            /// <param name="fileStream">Stream to add</param>
            public void AddStream(System.IO.FileStream fileStream)
            {
                // Same effect as the Stream overload.
                lock (streams)
                {
                    streams.Add(fileStream);
                }
            }


            /// <summary>
            /// Adds a communication stream to this instance
            /// </summary>
            /// <param name="networkStream">Stream to add</param>
            public void AddStream(System.Net.Sockets.NetworkStream networkStream)
            {
                lock (streams)
                {
                    streams.Add(networkStream);
                }
            }

            /// <summary>
            /// Removes a communication stream from this instance
            /// </summary>
            /// <param name="stream">Stream to remove</param>
            public void RemoveStream(System.IO.Stream stream)
            {
                lock (streams)
                {
                    // Remove drops only the first matching entry, so a stream added twice stays in
                    // the list once.
                    streams.Remove(stream);
                    // Clearing the selection makes the next Read search all streams rather than
                    // poll a stream that is no longer in the list.
                    if (selectedStream == stream)
                    {
                        selectedStream = null;
                    }
                }
            }

            /// <summary>
            /// Removes a communication stream from this instance
            /// </summary>
            /// <param name="fileStream">Stream to remove</param>
            public void RemoveStream(System.IO.FileStream fileStream)
            {
                lock (streams)
                {
                    // Same rules as the Stream overload.
                    streams.Remove(fileStream);
                    if (selectedStream == fileStream)
                    {
                        selectedStream = null;
                    }
                }
            }


            /// <summary>
            /// Removes a communication stream from this instance
            /// </summary>
            /// <param name="networkStream">Stream to remove</param>
            public void RemoveStream(System.Net.Sockets.NetworkStream networkStream)
            {
                lock (streams)
                {
                    // Same rules as the Stream overload.
                    streams.Remove(networkStream);
                    if (selectedStream == networkStream)
                    {
                        selectedStream = null;
                    }
                }
            }

            /// <summary>
            /// Reads all of the streams checking for available data. The last port data was read from
            /// will be queried for data first. After SwitchTimeout passes with no data available,
            /// all ports will be searched for the first available data.
            /// </summary>
            /// <param name="buffer">Buffer to store data in</param>
            /// <param name="offset">Offset to store more data in the buffer</param>
            /// <param name="count">Number of bytes to read</param>
            /// <returns></returns>
            public int Read(byte[] buffer, int offset, int count)
            {
                // bytes stays 0 when no stream has been added, so the call returns at once without
                // waiting.
                int bytes = 0;

                lock (streams)
                {
                    if (streams.Count > 0)
                    {
                        // With no selection yet, the polling phase is skipped and the search below
                        // runs straight away.
                        if (selectedStream != null)
                        {
                            Stopwatch sw = new Stopwatch();
                            long wait = 0;
                            sw.Start();
                            // A result of 0 or less counts as no data, so a stream at end of input
                            // is treated like an idle one.
                            bytes = ReadStream(selectedStream, buffer, offset, count);
                            while (bytes <= 0 && wait < switchTimeout)
                            {
                                Thread.Sleep(waitDuration);
                                bytes = ReadStream(selectedStream, buffer, offset, count);
                                // Elapsed ticks are converted to milliseconds. For example,
                                // 2,500,000 ticks at a Frequency of 10,000,000 per second gives
                                // 250 ms. The check comes after the read, so the loop can run one
                                // poll interval past switchTimeout.
                                wait = (long)((sw.ElapsedTicks * 1000.0) / Stopwatch.Frequency);
                            }
                            sw.Stop();
                        }

                        if (bytes <= 0)
                        {
                            // Each stream is tried once, in the order added. The first one that
                            // returns data becomes the selection, and its data is what ends up in
                            // buffer. A non-serial stream without data can block here and hold up
                            // the streams after it.
                            foreach (Stream i in streams)
                            {
                                bytes = ReadStream(i, buffer, offset, count);
                                if (bytes > 0)
                                {
                                    selectedStream = i;
                                    break;
                                }
                            }

                            // Sleeps the full timeout after every search, whether it succeeded or
                            // not, while still holding the lock.
                            Thread.Sleep(switchTimeout);
                        }

                        if (bytes > 0)
                        {
                            // ReadStream has already signalled the LED for the same read, so a
                            // successful Read signals it twice.
                            UpdateDataLED();
                        }
                    }
                }

                return bytes;
            }

            /// <summary>
            /// Writes data to the selected stream
            /// </summary>
            /// <param name="buffer">Buffer containing data to send</param>
            /// <param name="offset">Offset to send more data out of the buffer</param>
            /// <param name="count">Number of bytes to send out</param>
            /// <returns></returns>
            public int Write(byte[] buffer, int offset, int count)
            {
                int bytes = 0;

                lock (streams)
                {
                    // Nothing is written until a Read has selected a stream. Writes go only to
                    // that stream, never to the others.
                    if ((selectedStream != null) && (selectedStream.CanWrite))
                    {
                        selectedStream.Write(buffer, offset, count);
                        // Stream.Write returns no count, so the requested count is reported. If
                        // Write throws, the exception propagates and nothing is returned.
                        bytes = count;
                        if (bytes > 0)
                        {
                            UpdateDataLED();
                        }
                    }
                }

                return bytes;
            }

            /// <summary>
            /// Reads one stream once. Streams whose runtime type name contains "SerialPort" get a
            /// short read timeout, and a timeout counts as 0 bytes. Any other stream reads with its
            /// own timeout setting.
            /// </summary>
            private int ReadStream(System.IO.Stream stream, byte[] buffer, int offset, int count)
            {
                int bytes = 0;
                string type = stream.GetType().ToString();

                if (type.IndexOf("SerialPort") == -1)
                {
                    bytes = stream.Read(buffer, offset, count);
                }
                else
                {
                    // 10 ms keeps each poll short. The timeout is set on the stream itself, so it
                    // stays at 10 ms for any other user of that stream.
                    stream.ReadTimeout = 10;
                    try
                    {
                        bytes = stream.Read(buffer, offset, count);
                    }
                    catch (System.TimeoutException)
                    {
                    }
                }

                if (bytes > 0)
                {
                    UpdateDataLED();
                }

                return bytes;
            }


            internal void UpdateDataLED()
            {
                NativeMethods.idlComUpdateDataLED();
            }
        }

        /// <summary>
        /// Implements the bluetooth client. Allows the device to connect to another bluetooth device
        /// as a normal Bluetooth client
        /// </summary>
        public class BluetoothClient : IDisposable
        {
            /// <summary>
            /// Set by Accept and cleared by Close; Connected reports it.
            /// </summary>
            private bool connected = false;
            private System.IO.FileStream fileStream = null;
            private bool disposed = false;
            private string deviceName = string.Empty;
            /// <summary>
            /// Holds the delegate passed to idlComBtRegisterCloseCallback, so it stays referenced
            /// while the native side may call it. BluetoothListener.AcceptBluetoothClient sets it.
            /// </summary>
            internal NativeMethods.CloseCallback closeCallback = null;

            /// <summary>
            /// Create the bluetooth client. Automatically completes base initialization
            /// </summary>
            public BluetoothClient()
            {
                 NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComBtClient();
                NativeMethods.HandleError(error);
            }


            /// <summary>
            /// True if connection has been established. False otherwise
            /// </summary>
            public bool Connected
            {
                get
                {
                    return connected;
                }
            }


            ~BluetoothClient()
            {
                Dispose(false);
            }


            /// <summary>
            /// Disposes this instance
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Handles dispose cleanup.
            /// </summary>
            /// <param name="disposing">Indicates whether the function has been called directly
            /// or not. If true, managed and unmanaged resources 
            /// can be disposed. If false, only unmanaged resources can be disposed.
            /// </param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    if (fileStream != null)
                    {
                        // The stream from GetStream is closed before the native cleanup runs.
                        fileStream.Dispose();
                    }
                    int error;
                    error = NativeMethods.idlCleanupComBtClient();
                    // The callback reference is dropped only after the native cleanup call, so the
                    // delegate stays referenced until then.
                    closeCallback = null;
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }

            /// <summary>
            /// Discovers bluetooth devices.
            /// </summary>
            /// <param name="duration">Maximum time, in seconds, to look for devices.</param>
            /// <param name="maxDevices">Maximum devices entries to return. If more than
            /// 255 systems are contacted in 1 second or less, it is possible for the system
            /// to missed some devices. A maxDevices of 255 can return a no device count,
            /// but the buffer will be full with maxDevice entries. </param>
            /// <returns>List of information about each device</returns>
            public BluetoothDeviceInfo[] DiscoverDevices(int duration, int maxDevices)
            {
                int count;
                List<BluetoothDeviceInfo> devices = new List<BluetoothDeviceInfo>();

                // A count of 0 or below yields an empty array.
                count = NativeMethods.idlComBtClientDiscover(duration, maxDevices);
                for (int i = 0; i < count; i++)
                {
                    // 128 is both the buffer capacity and the size passed to the native call;
                    // change them together.
                    StringBuilder devicename = new StringBuilder(128);
                    StringBuilder deviceaddress = new StringBuilder(128);

                    // The return value is ignored. The entry takes whatever the buffers hold
                    // afterwards, which is empty if nothing was written.
                    NativeMethods.idlComBtClientGetDiscovered(i, devicename, 128, deviceaddress, 128);

                    BluetoothDeviceInfo bi = new BluetoothDeviceInfo();
                    bi.DeviceName = devicename.ToString();
                    bi.DeviceAddress = deviceaddress.ToString();
                    devices.Add(bi);
                }

                return devices.ToArray();
            }

            /// <summary>
            /// Connect to a remove device. This function will block while attempting connection
            /// to the device. After a connection has been established the application
            /// can retrieve the Stream corresponding to the connection. The stream informations
            /// can then be used as the port name for PortType.Serial printer search
            /// </summary>
            /// <param name="deviceInfo">Information identifying the device to connect to</param>
            public void Connect(BluetoothDeviceInfo deviceInfo)
            {
                if (deviceInfo == null)
                {
                    throw new System.ArgumentNullException("deviceInfo");
                }
                // A null pin is passed on to the native connect unchanged.
                Connect(deviceInfo, null);
            }

            /// <summary>
            /// Connect to a remove device. This function will block while attempting connection
            /// to the device. After a connection has been established the application
            /// can retrieve the Stream corresponding to the connection. The stream informations
            /// can then be used as the port name for PortType.Serial printer search
            /// </summary>
            /// <param name="deviceInfo">Information identifying the device to connect to</param>
            /// <param name="pin">Pin code to use for connecting to a secured bluetooth device</param>
            public void Connect(BluetoothDeviceInfo deviceInfo, string pin)
            {
                if (deviceInfo == null)
                {
                    throw new System.ArgumentNullException("deviceInfo");
                }
                int error = NativeMethods.idlComBtClientConnect(deviceInfo.DeviceAddress, pin);
                // A failed connect returns without an exception, and Connected stays false.
                if (error == (int)NativeMethods.ReturnType.SUCCESS)
                {
                    // Allows up to 10 sleeps of 100 ms, about one second, for a pending HID client
                    // to appear. If none appears, the method returns with Connected still false.
                    int tries = 10;

                    error = NativeMethods.idlComBtHasPendingHidClients();
                    while (error != (int)NativeMethods.ReturnType.RETURN_BOOL_TRUE && tries-- > 0)
                    {
                        System.Threading.Thread.Sleep(100);
                        error = NativeMethods.idlComBtHasPendingHidClients();
                    }
                    if (error == (int)NativeMethods.ReturnType.RETURN_BOOL_TRUE)
                    {
                        // The accept result is used as the device number that names the TTY in
                        // Accept.
                        error = NativeMethods.idlComBtAcceptHidClient();
                        Accept(error);
                    }   
                }
            }

            /// <summary>
            /// Disconnects from the remote device
            /// </summary>
            public void Close()
            {
                // Only the stream and the flag change here; the native cleanup call is made in
                // Dispose. BluetoothListener.AcceptBluetoothClient also registers this method as
                // the close callback.
                if (fileStream != null)
                {
                    fileStream.Close();
                }

                connected = false;
            }

            /// <summary>
            /// Retrieves an opened IO stream to the remote device. This stream is completely stand
            /// alone and can be closed with normal Intermec.File functions
            /// </summary>
            /// <returns></returns>
            public FileStream GetStream()
            {
                // Each call opens a new stream and replaces the field, so Close and Dispose close
                // only the latest one. Before Accept the name is empty, and the FileStream
                // constructor throws ArgumentException.
                fileStream = new FileStream(deviceName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                return fileStream;
            }

            internal void Accept(int deviceId)
            {
                // A device number of 3, for example, gives "/dev/ttyBT3". The TTY is configured
                // before connected is set.
                deviceName = "/dev/ttyBT" + deviceId;
                NativeMethods.idlComConfigureTTY(deviceName);
                connected = true;
            }

        }

        /// <summary>
        /// Implements bluetooth listener server. Allows other clients to connect
        /// </summary>
        public class BluetoothListener : IDisposable
        {
            /// <summary>
            /// These fields cache the settings store. The constructor loads them, and each setter
            /// writes its value through to the store.
            /// </summary>
            private bool reserve = false;
            private bool disposed = false;
            private BluetoothSecurity security = BluetoothSecurity.Disable;
            private string deviceName = string.Empty;
            private bool discover = true;
            private string passKey = string.Empty;


            /// <summary>
            /// Create the bluetooth listener. Automatically completes base initialization
            /// </summary>
            public BluetoothListener()
            {
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComBtListener();
                NativeMethods.HandleError(error);

                string parameter;

                // Only the exact string "Enable" turns a flag on; any other stored value reads as
                // false. Unknown security strings fall back to Disable.
                Configuration config = new Configuration();
                parameter = config.GetParameter(@"Communications,Bluetooth,Reserve");
                reserve = (parameter == "Enable");

                passKey = config.GetParameter(@"Communications,Bluetooth,Passkey");

                parameter = config.GetParameter(@"Communications,Bluetooth,Discover");
                discover = (parameter == "Enable");

                deviceName = config.GetParameter(@"Communications,Bluetooth,Device Name");

                parameter = config.GetParameter(@"Communications,Bluetooth,Security");
                // These strings must match the ones the Security setter writes.
                security = BluetoothSecurity.Disable;
                if (parameter == "Auth+Encrypt")
                {
                    security = BluetoothSecurity.AuthenticationEncrypt;
                }
                else if (parameter == "Authentication")
                {
                    security = BluetoothSecurity.Authentication;
                }

                config.Dispose();
            }


            /// <summary>
            /// Bluetooth Security
            /// </summary>
            public BluetoothSecurity Security
            {
                set
                {
                    // The field is updated before the store is written, so if SetParameter throws,
                    // the property already holds the new value. The other setters follow the same
                    // order.
                    security = value;

                    // This is the inverse of the mapping in the constructor. Any value other than
                    // the two named ones is stored as "Disable".
                    string parameter = "Disable";
                    if (security == BluetoothSecurity.AuthenticationEncrypt)
                    {
                        parameter = "Auth+Encrypt";
                    }
                    else if (security == BluetoothSecurity.Authentication)
                    {
                        parameter = "Authentication";
                    }

                    Configuration config = new Configuration();
                    config.SetParameter(@"Communications,Bluetooth,Security", parameter);
                    config.Dispose();
                }

                get
                {
                    return security;
                }
            }

            /// <summary>
            /// Bluetooth device name
            /// </summary>
            public string DeviceName
            {
                set
                {
                    deviceName = value;
                    Configuration config = new Configuration();
                    config.SetParameter(@"Communications,Bluetooth,Device Name", deviceName);
                    config.Dispose();
                }

                get
                {
                    return deviceName;
                }
            }

            /// <summary>
            /// Discovery enable
            /// </summary>
            public bool Discover
            {
                set
                {
                    discover = value;
                    Configuration config = new Configuration();
                    config.SetParameter(@"Communications,Bluetooth,Discover", (!discover ? "Disable" : "Enable"));
                    config.Dispose();
                }

                get
                {
                    return discover;
                }
            }

            /// <summary>
            /// Bluetooth passkey. Can be from 4 - 16 characters with only alpha-numeric characters (A-Z, a-z, 0-9 )
            /// </summary>
            public string Passkey
            {
                set
                {
                    passKey = value;
                    Configuration config = new Configuration();
                    config.SetParameter(@"Communications,Bluetooth,Passkey", passKey);
                    config.Dispose();
                }

                get
                {
                    return passKey;
                }
            }

            /// <summary>
            /// Personal area networking reserve. If select there will be a minimum of one network connection
            /// maintained. A value of false will cause all network connections to be closed between data transmissions.
            /// </summary>
            public bool Reserve
            {
                set
                {
                    reserve = value;
                    Configuration config = new Configuration();
                    config.SetParameter(@"Communications,Bluetooth,Reserve", (!reserve ? "Disable" : "Enable"));
                    config.Dispose();
                }

                get
                {
                    return reserve;
                }
            }


            ~BluetoothListener()
            {
                Dispose(false);
            }


            /// <summary>
            /// Disposes this instance
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Handles dispose cleanup.
            /// </summary>
            /// <param name="disposing">Indicates whether the function has been called directly
            /// or not. If true, managed and unmanaged resources 
            /// can be disposed. If false, only unmanaged resources can be disposed.
            /// </param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    int error;
                    error = NativeMethods.idlCleanupComBtListener();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }

            /// <summary>
            /// Loops until a client is available, blocked until client is available.
            /// To stop waiting, put the device to sleep.
            /// </summary>
            /// <returns></returns>
            public BluetoothClient AcceptBluetoothClient()
            {
                // -1 means no client, and the caller then gets null.
                int device = NativeMethods.idlComBtAcceptClient();

                if (device != -1)
                {
                    // The new client runs its own native init in its constructor.
                    BluetoothClient client = new BluetoothClient();
                    client.Accept(device);
                    // The delegate is stored on the client before registration, so it stays
                    // referenced as long as the client does. The native side calls Close through
                    // it.
                    client.closeCallback = new NativeMethods.CloseCallback(client.Close);
                    NativeMethods.idlComBtRegisterCloseCallback(device, client.closeCallback);
                    return client;
                }

                return null;
            }

            /// <summary>
            /// Tests if there are any firend requests pending on Bluetooth
            /// </summary>
            /// <returns>True of Bluetooth friend requests are waiting</returns>
            public bool Pending()
            {
                int count;
                bool pending = false;

                // Any return other than the two boolean codes reads as false.
                count = NativeMethods.idlComBtHasPendingClients();
                if (count == (int)NativeMethods.ReturnType.RETURN_BOOL_FALSE)
                {
                    pending = false;
                }
                else if (count == (int)NativeMethods.ReturnType.RETURN_BOOL_TRUE)
                {
                    pending = true;
                }

                return pending;
            }
        }

        /// <summary>
        /// Allows industrial port interface (I/O) to be utilized on a specific port
        /// </summary>
        public class IndustrialInterface : IDisposable
        {
            private bool disposed = false;

            /// <summary>
            /// Creates the industrial interface. Port must be initialized for Industrial (I/O). Calling
            /// set/get on any other port settings will generate error.
            /// </summary>
            public IndustrialInterface()
            {
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComIndustrial();
                NativeMethods.HandleError(error);
            }

            ~IndustrialInterface()
            {
                Dispose(false);
            }

            /// <summary>
            /// Disposes this instance
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Handles dispose cleanup.
            /// </summary>
            /// <param name="disposing">Indicates whether the function has been called directly
            /// or not. If true, managed and unmanaged resources 
            /// can be disposed. If false, only unmanaged resources can be disposed.
            /// </param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    int error;
                    error = NativeMethods.idlCleanupComIndustrial();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }

            /// <summary>
            /// Changes the current state of an industrial port
            /// </summary>
            /// <param name="port">Port Constant (INDUSTRIAL_INPUT1, INDUSTRIAL_INPUT2, INDUSTRIAL_INPUT3 or INDUSTRIAL_OUTPUT</param>
            /// <param name="signal">New signal to reflect on the port</param>
            public void SetPort(int port, bool signal)
            {
                // Convert.ToInt32 maps true to 1 and false to 0.
                int value = Convert.ToInt32(signal);
                NativeMethods.HandleError(NativeMethods.idlComIndustrialSetPort(port, value));
            }

            /// <summary>
            /// Tests the current state of an industrial port
            /// </summary>
            /// <param name="port">Port Constant (INDUSTRIAL_INPUT1, INDUSTRIAL_INPUT2, INDUSTRIAL_INPUT3 or INDUSTRIAL_OUTPUT</param>
            /// <returns>Returns the current state of a port</returns>
            public bool GetPort(int port)
            {
                int error = 0;
                // If HandleError returns without throwing for an unexpected code, the port reads
                // as true.
                bool state = true;

                error = NativeMethods.idlComIndustrialGetPort(port);
                if (error == (int)NativeMethods.ReturnType.RETURN_BOOL_FALSE)
                {
                    state = false;
                }
                else if (error == (int)NativeMethods.ReturnType.RETURN_BOOL_TRUE)
                {
                    state = true;
                }
                else
                {
                    NativeMethods.HandleError(error);
                }

                return state;
            }
        }


        /// <summary>
        /// Main class for printer communications. Allows connectivity to all available
        /// communcations ports on the device
        /// </summary>
        public class SerialPort : System.IO.Ports.SerialPort
        {
            private bool disposed = false;

            /// <summary>
            /// Creates a serial port
            /// </summary>
            /// <param name="portName">Name of port to access (COM1-COM5)</param>
            public SerialPort(string portName)
                : base(portName)
            {
                // The base constructor has already run, so the port name is set before the native
                // init.
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComSerial();
                NativeMethods.HandleError(error);

                string port = string.Empty;
                // Only these five device paths have settings in the store. Any other name skips
                // the lookup and keeps the base class defaults. For example, "/dev/ttyS2" reads
                // keys under "Communications,Serial,COM3,...".
                switch (portName)
                {
                    default:
                        break;
                    case "/dev/ttyS0":
                        port = "COM1";
                        break;
                    case "/dev/ttyS1":
                        port = "COM2";
                        break;
                    case "/dev/ttyS2":
                        port = "COM3";
                        break;
                    case "/dev/ttyS3":
                        port = "COM4";
                        break;
                    case "/dev/ttyS4":
                        port = "COM5";
                        break;
                }

		        if (port.Length > 0)
		        {
                    string parameter;
                    Configuration config = new Configuration();
                    // Settings are applied one at a time. On the first failure, such as
                    // Int32.Parse throwing FormatException on a non-numeric value or a setter
                    // rejecting a value, the settings already applied stay in place. The remaining
                    // ones keep their previous values, and a warning is logged.
                    try
                    {
                        parameter = config.GetParameter(@"Communications,Serial," + port + @",Baud Rate");
                        BaudRate = Int32.Parse(parameter);

                        parameter = config.GetParameter(@"Communications,Serial," + port + @",Data Bits");
                        DataBits = Int32.Parse(parameter);

                        parameter = config.GetParameter(@"Communications,Serial," + port + @",Parity");
                        // An unrecognised value leaves the current parity unchanged.
                        switch (parameter)
                        {
                            default:
                                break;
                            case "Even":
                                Parity = System.IO.Ports.Parity.Even;
                                break;
                            case "Odd":
                                Parity = System.IO.Ports.Parity.Odd;
                                break;
                            case "None":
                                Parity = System.IO.Ports.Parity.None;
                                break;
                        }

                        parameter = config.GetParameter(@"Communications,Serial," + port + @",Stop Bits");
                        // Only "1" and "2" are mapped; other values leave StopBits unchanged.
                        switch (parameter)
                        {
                            default:
                                break;
                            case "1":
                                StopBits = System.IO.Ports.StopBits.One;
                                break;
                            case "2":
                                StopBits = System.IO.Ports.StopBits.Two;
                                break;
                        }


                        bool hardware = false;
                        bool xonxoff = false;
                        parameter = config.GetParameter(@"Communications,Serial," + port + @",Flow Control,Hardware");
                        if (parameter == "Enable")
                        {
                            hardware = true;
                        }

                        // XON/XOFF is on if either the To or the From setting is "Enable". From is
                        // read only when To is not enabled.
                        parameter = config.GetParameter(@"Communications,Serial," + port + @",Flow Control,XON/XOFF To");
                        if (parameter == "Enable")
                        {
                            xonxoff = true;
                        }
                        else
                        {
                            parameter = config.GetParameter(@"Communications,Serial," + port + @",Flow Control,XON/XOFF From");
                            if (parameter == "Enable")
                            {
                                xonxoff = true;
                            }
                        }

                        // Hardware and XON/XOFF together select RequestToSendXOnXOff. The test
                        // xonxoff != false is the same as xonxoff.
                        if (hardware && xonxoff != false)
                        {
                            Handshake = System.IO.Ports.Handshake.RequestToSendXOnXOff;
                        }
                        else if (hardware)
                        {
                            Handshake = System.IO.Ports.Handshake.RequestToSend;
                        }
                        else if (xonxoff) 
                        {
                            Handshake = System.IO.Ports.Handshake.XOnXOff;
                        }
                        else
                        {
                            Handshake = System.IO.Ports.Handshake.None;
                        }

                    }
                    catch (Exception e)
                    {
                        NativeMethods.idlLogWarning("SerialPort() failed configure " + e.Message);
                    }

                    // Runs after the catch, so the store instance is released whether or not
                    // configuring failed.
                    config.Dispose();
                }
            }

            protected override void Dispose(bool disposing)
            {
                // The base class closes the port first. The guard below limits the native cleanup
                // to one call however often Dispose runs, including the finalizer path inherited
                // from Component.
                base.Dispose(disposing);
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    int error;
                    error = NativeMethods.idlCleanupComSerial();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }

            /// <summary>
            /// Retrieves a list of supported serial ports
            /// </summary>
            /// <returns>A list of serial ports</returns>
            new public static string[] GetPortNames()
            {
                // Returns full paths such as "/dev/ttyS0", which is the form the constructor maps
                // to COM keys. Directory.GetFiles does not promise any order.
                string[] files = System.IO.Directory.GetFiles("/dev/", "ttyS*");
                List<string> ports = new List<string>();

                foreach (string f in files)
                {
                    ports.Add(f);
                }

                return ports.ToArray();
            }
        }

        /// <summary>
        /// Creates a TCP/IP connection to another server
        /// </summary>
        public class TcpClient : System.Net.Sockets.TcpClient
        {
            private bool disposed = false;

            /// <summary>
            /// Creates an unconnected Tcp Client
            /// </summary>
            public TcpClient()
            {
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComTcpClient();
                NativeMethods.HandleError(error);
            }

            /// <summary>
            /// Creates a TCP/IP connection to another server
            /// </summary>
            /// <param name="hostname">IP or MAC address to connect to</param>
            /// <param name="port">TCP/IP port to connect to</param>
            public TcpClient(string hostname, int port) 
                : base(hostname, port)
            {
                // The base constructor connects before this runs, so a connection failure throws
                // before the native init.
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComTcpClient();
                NativeMethods.HandleError(error);
            }

            /// <summary>
            /// Handles dispose cleanup.
            /// </summary>
            /// <param name="disposing">Indicates whether the function has been called directly
            /// or not. If true, managed and unmanaged resources 
            /// can be disposed. If false, only unmanaged resources can be disposed.
            /// </param>
            protected override void Dispose(bool disposing)
            {
                // Base cleanup runs first, then the native cleanup, at most once because of the
                // disposed flag.
                base.Dispose(disposing);
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    int error;
                    error = NativeMethods.idlCleanupComTcpClient();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Allows system to wait on TCP/IP sockets without blocking while waiting
        /// </summary>
        public class TcpListener : System.Net.Sockets.TcpListener
        {
            private bool disposed = false;

            /// <summary>
            /// Create the TCP/IP server to listen for connections from TCP/IP clients
            /// </summary>
            /// <param name="address">Local address on device to listen to</param>
            /// <param name="port">Local port (internal TCP/IP address) to open for connection on</param>
            public TcpListener(IPAddress address, int port)
                : base(address, port)
            {
                NativeMethods.CommonInit();
                int error;
                error = NativeMethods.idlInitComTcpListener();
                NativeMethods.HandleError(error);
            }


            /// <summary>
            /// Calls Dispose(false), so Stop is not reached from here and only the native cleanup
            /// runs.
            /// </summary>
            ~TcpListener()
            {
                Dispose(false);
            }

            /// <summary>
            /// Handles disposal of this instance.
            /// </summary>
            /// <param name="disposing"></param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    // Stop runs only when disposing is true.
                    if (disposing)
                    {
                        // Dispose managed resources.
                        Stop();
                    }

                    // Release unmanaged resources.
                    int error;
                    error = NativeMethods.idlCleanupComTcpListener();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Allows USB Host communication
        /// </summary>
        public class USBHost : IDisposable
        {
            /// <summary>
            /// This class has no finalizer. The stream and the native cleanup are released only
            /// through Dispose.
            /// </summary>
            private bool disposed = false;
            private bool isOpen = false;
            private string hidName = string.Empty;
            private string devicePath = string.Empty;
            private System.IO.FileStream fileStream = null;

            /// <summary>
            /// Initialize this instance
            /// </summary>
            /// <param name="portName">Port to initialize with. Should have been already probed </param>
            public USBHost(string portName)
            {
                NativeMethods.CommonInit();
                int error;

                error = NativeMethods.idlInitComUsbHost();
                NativeMethods.HandleError(error);

                devicePath = portName;
                StringBuilder name = new StringBuilder(100);
                // 100 is both the buffer capacity and the length passed; change them together. A
                // failure here reaches HandleError after the native init has already succeeded.
                error = NativeMethods.idlComUsbGetHIDName(portName, name, 100);
                NativeMethods.HandleError(error);
                hidName = name.ToString();
            }


            /// <summary>
            /// Name of HID Usb Device. Will be empty string if it is an Application USB Device.
            /// </summary>
            public string HIDName
            {
                get { return hidName; }
            }


            /// <summary>
            /// True if the Device is currently opened. False otherwise.
            /// </summary>
            public bool IsOpen
            {
                get { return isOpen; }
            }

            /// <summary>
            /// Disposes this instance
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Handles dispose cleanup.
            /// </summary>
            /// <param name="disposing">Indicates whether the function has been called directly
            /// or not. If true, managed and unmanaged resources 
            /// can be disposed. If false, only unmanaged resources can be disposed.
            /// </param>
            protected virtual void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Dispose managed resources.
                    }

                    // Release unmanaged resources.
                    if (fileStream != null)
                    {
                        fileStream.Dispose();
                    }
                    int error;
                    error = NativeMethods.idlCleanupComUsbHost();
                    NativeMethods.HandleError(error);
                }

                disposed = true;
            }

            /// <summary>
            /// Opens the USB port. Returns without error if the Device is already open.
            /// </summary>
            public void Open()
            {
                // The FileStream constructor throws rather than returning null, so isOpen is set
                // only when opening succeeded. A second call keeps the stream already open.
                if (isOpen)
                {
                    return;
                }

                fileStream = new FileStream(devicePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                if (fileStream != null)
                {
                    isOpen = true;
                }
            }


            /// <summary>
            /// Closes the USB port. Should *ALWAYS* be called before app terminates to ensure
            /// garbage collected.
            /// </summary>
            public void Close()
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
                // The field keeps pointing at the disposed stream, so GetStream after Close
                // returns a closed stream.
                isOpen = false;
            }

            /// <summary>
            /// Retrieves an opened IO stream to the remote device. This stream is completely stand
            /// alone and can be closed with normal Intermec.File functions
            /// </summary>
            /// <returns></returns>
            public FileStream GetStream()
            {
                // Returns null before the first Open.
                return fileStream;
            }

            /// <summary>
            /// Retrieves a list of supported USB Host ports
            /// </summary>
            /// <returns>A list of USB Host ports</returns>
            public static string[] GetPortNames()
            {
                string[] files = System.IO.Directory.GetFiles("/dev/", "ttyUSB*");
                List<string> ports = new List<string>();

                foreach (string f in files)
                {
                    // Drops names whose first 12 characters match "/dev/ttyUSBD", ignoring case.
                    // For example, "/dev/ttyUSB0" is kept and "/dev/ttyUSBD0" is left out.
                    if (string.Compare(f, 0, "/dev/ttyUSBD", 0, 12, true) != 0)
                    {
                        ports.Add(f);
                    }
                }

                return ports.ToArray();
            }
        }
    }
}
