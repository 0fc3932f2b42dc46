using System;
using System.Text;
using System.Collections;
using System.Threading;
using StringBuilder = System.Text.StringBuilder;

namespace ObroMex
{
    /// <summary>
    /// Provides configuration support for printer.
    /// </summary>
    public class Configuration : IDisposable
    {
        /// <summary>
        /// The count tracks queued events: BackendEvent releases one per event, and Worker waits
        /// for one per dequeue. The add accessor creates it with each worker, and its maximum
        /// is not reached, so no queued event is left without a signal.
        /// </summary>
        private Semaphore eventQueuePool = null;
        private ConfigurationEventHandler eventHandler = null;
        /// <summary>
        /// Kept in a field for the object's lifetime, so the delegate handed to native code is not
        /// collected while it is registered.
        /// </summary>
        private NativeMethods.ConfigurationCallback backendEventHandler = null;
        private Queue eventQueue = new Queue();
        /// <summary>
        /// Null until the first handler is added. BackendEvent and Worker use it only after that.
        /// </summary>
        private Queue eventQueueSync;
        private Thread worker = null;
        private NativeMethods.ConfigurationCallback configurationCallback = null;
        private bool disposed = false;

        /// <summary>
        /// Creates the configuration database
        /// </summary>
        public Configuration()
        {
            NativeMethods.CommonInit();
            NativeMethods.HandleError(NativeMethods.idlInitConfiguration());
            backendEventHandler = new NativeMethods.ConfigurationCallback(BackendEvent);
        }

        /// <summary>
        /// Configuration updated event handler
        /// </summary>
        public event ConfigurationEventHandler Updated
        {
            add
            {
                // Only the first subscription registers the native callback and starts the worker.
                // Later adds combine with the handlers already set.
                if (eventHandler == null)
                {
                    eventQueuePool = new Semaphore(0, Int32.MaxValue);
                    configurationCallback = backendEventHandler;
                    NativeMethods.idlRegisterCallbackConfiguration(configurationCallback);
                    eventQueueSync = Queue.Synchronized(eventQueue);
                    worker = new Thread(new ThreadStart(Worker));
                    worker.Start();
                }

                eventHandler += value;
            }

            remove
            {
                // Removing the last handler shuts down.
                if (eventHandler != null && eventHandler - value == null)
                {
                    NativeMethods.idlUnregisterCallbackConfiguration();
                    // Unregistering first stops new native events. The null marker then goes in
                    // behind any queued events, so Join returns only after those are delivered.
                    // Removing from inside the handler would make the worker Join itself and never
                    // return.
                    configurationCallback = null;
                    // Shutdown Event Queue and event thread
                    eventQueueSync.Enqueue(null);
                    eventQueuePool.Release(1);
                    worker.Join();
                    // The semaphore is closed here, and the next add creates a new one.
                    eventQueuePool.Close();
                }

                eventHandler -= value;
            }
        }

        ~Configuration()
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

                // Same shutdown as the remove accessor, run on both the Dispose path and the
                // finalizer path.
                if (eventHandler != null)
                {
                    NativeMethods.idlUnregisterCallbackConfiguration();
                    configurationCallback = null;
                    // Shutdown Event Queue and event thread
                    eventQueueSync.Enqueue(null);
                    eventQueuePool.Release(1);
                    worker.Join();
                    eventQueuePool.Close();
                }

                int error;
                error = NativeMethods.idlCleanupConfiguration();
                NativeMethods.HandleError(error);
            }

            disposed = true;
        }

        /// <summary>
        /// Retrieves a parameter from the configuration database
        /// </summary>
        /// <param name="parameterName">Name of Parameter to retrieve</param>
        /// <returns>The value of the parameter</returns>
        public string GetParameter(string parameterName)
        {
            // Values are read into a 100-character buffer, and the same number is passed as its
            // size.
            StringBuilder parameterValue = new StringBuilder(100);
            NativeMethods.HandleError(NativeMethods.idlCfgGet(parameterName, parameterValue, 100));
            return parameterValue.ToString();
        }

        /// <summary>
        /// Saves a parameter in the configuration database.
        /// </summary>
        /// <param name="parameterName">Name of parameter to save</param>
        /// <param name="parameterValue">Value of parameter to save</param>
        public void SetParameter(string parameterName, string parameterValue)
        {
            NativeMethods.HandleError(NativeMethods.idlCfgSet(parameterName, parameterValue));
        }

        /// <summary>
        /// Saves a parameter in the configuration database.
        /// </summary>
        /// <param name="parameterName">Name of parameter to save</param>
        /// <param name="parameterValue">Value of parameter to save</param>
        public void SetParameter(string parameterName, int parameterValue)
        {
            NativeMethods.HandleError(NativeMethods.idlCfgSet(parameterName, parameterValue.ToString()));
        }

        /// <summary>
        /// Loads a configuration file into the configuration database
        /// </summary>
        /// <param name="filename">Name of file to open</param>
        public void ReadFile(string filename)
        {
            NativeMethods.HandleError(NativeMethods.idlCfgImport(filename));
        }

        /// <summary>
        /// Saves the current configuration database to a configuration file
        /// </summary>
        /// <param name="filename">Name of file to write to</param>
        public void WriteFile(string filename)
        {
            NativeMethods.HandleError(NativeMethods.idlCfgExportAll(filename));
        }

        /// <summary>
        /// Called from native code for each changed parameter. The event is queued before Release.
        /// Exceptions are caught so none reach the native caller.
        /// </summary>
        internal void BackendEvent(string parameterName)
        {
            try
            {
                ConfigurationEventArgs args = new ConfigurationEventArgs();
                args.ParameterName = parameterName;
                eventQueueSync.Enqueue(args);
                eventQueuePool.Release(1);
            }
            catch
            {
                NativeMethods.idlLogWarning("System NativeMethods.vent Exception");
            }
        }

        /// <summary>
        /// Runs on its own thread, so handlers are called there and not on the thread that changed
        /// the setting.
        /// </summary>
        internal void Worker()
        {
            while (true)
            {
                eventQueuePool.WaitOne();
                // The count check skips a signal that arrives with nothing queued.
                if (eventQueueSync.Count > 0)
                {
                    ConfigurationEventArgs args = (ConfigurationEventArgs)eventQueueSync.Dequeue();
                    if (args == null)
                    {
                        // Shutdown message
                        break;
                    }

                    // The handler is read for each event, so an added or removed handler takes
                    // effect from the next event.
                    if (eventHandler != null)
                    {
                        eventHandler(this, args);
                    }
                }
            }
        }


        /// <summary>
        /// Passed to handler with new configuration information
        /// </summary>
        public class ConfigurationEventArgs : EventArgs
        {
            /// <summary>
            /// Creates args
            /// </summary>
            public ConfigurationEventArgs()
            {
            }

            /// <summary>
            /// Name of the changed parameter
            /// </summary>
            public string ParameterName { get; set; }
        }
        /// <summary>
        /// Handles Configuration Updated Events
        /// </summary>
        public delegate void ConfigurationEventHandler(object sender, ConfigurationEventArgs e);
    }
}
