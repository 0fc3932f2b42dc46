/*
 * Checks that parameters set through Configuration read back as strings and survive a write to and
 * read from a file. It also checks that each SetParameter raises Updated with the parameter's
 * name, and that failures carry the device's error code and text. The tests share one process-wide
 * settings store, so every test puts back the values it changed.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

// The stand-in is one process-wide device, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObroMex.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// COM5's baud rate serves as the parameter to change because the other tests leave it
        /// alone.
        /// </summary>
        const string BaudRate = "Communications,Serial,COM5,Baud Rate";

        [Fact]
        public void SetParameterIsReadBackAndRestoredFromAFile()
        {
            string file = Path.GetTempFileName();
            using (Configuration config = new Configuration())
            {
                config.SetParameter("Communications,Bluetooth,Device Name", "Label Printer");
                Assert.Equal("Label Printer", config.GetParameter("Communications,Bluetooth,Device Name"));
                config.SetParameter("Communications,Bluetooth,Device Name", "Printer");

                config.SetParameter(BaudRate, 57600);
                // Integers are set as numbers but read back as their decimal text.
                Assert.Equal("57600", config.GetParameter(BaudRate));
                config.WriteFile(file);
                config.SetParameter(BaudRate, 9600);
                config.ReadFile(file);
                Assert.Equal("57600", config.GetParameter(BaudRate));
                // Setting the value back after ReadFile restores the 9600 baud the other tests
                // expect.
                config.SetParameter(BaudRate, 9600);
            }
            File.Delete(file);
        }

        [Fact]
        public void UpdatedBringsTheChangedParameterName()
        {
            using (Configuration config = new Configuration())
            using (SemaphoreSlim updated = new SemaphoreSlim(0))
            {
                string name = null;
                int counted = 0;
                Configuration.ConfigurationEventHandler count = (sender, e) => counted++;
                Configuration.ConfigurationEventHandler handler = (sender, e) => { name = e.ParameterName; updated.Release(); };
                config.Updated += count;
                config.Updated += handler;
                config.SetParameter(BaudRate, 9600);
                // Updated is raised asynchronously, so the test waits on the semaphore before
                // checking.
                Assert.True(updated.Wait(5000));
                // Handlers run in the order they were added, so count has already run once by the
                // time handler releases the semaphore.
                Assert.Equal((BaudRate, 1), (name, counted));

                config.Updated -= count;
                config.Updated -= handler;
                config.Updated += handler;
                // The update is sent with the same value, and Updated is still raised. Only
                // handler is subscribed now, so counted stays 1.
                config.SetParameter(BaudRate, 9600);
                Assert.True(updated.Wait(5000));
                Assert.Equal(1, counted);
            }
        }

        [Fact]
        public void UpdatesQueuedBehindASlowHandlerAllArriveBeforeTheHandlerIsRemoved()
        {
            using (Configuration config = new Configuration())
            using (SemaphoreSlim entered = new SemaphoreSlim(0))
            using (ManualResetEventSlim gate = new ManualResetEventSlim())
            {
                int counted = 0;
                Configuration.ConfigurationEventHandler handler = (sender, e) => { entered.Release(); gate.Wait(); counted++; };
                config.Updated += handler;
                config.SetParameter(BaudRate, 9600);
                // The handler is now blocked on the gate, so the 65 updates below queue up behind
                // it.
                Assert.True(entered.Wait(5000));
                // One more update than the 64 that could once be signalled while the handler runs.
                for (int i = 0; i < 65; i++)
                {
                    config.SetParameter(BaudRate, 9600);
                }
                gate.Set();
                // Removal runs on a task with a timeout, so a hang fails the test instead of
                // blocking it. Afterwards the count must be 66: the first update plus all 65
                // queued ones.
                Assert.True(System.Threading.Tasks.Task.Run(() => config.Updated -= handler).Wait(5000));
                Assert.Equal(66, counted);
            }
        }

        [Fact]
        public void FailuresRaiseGeneralExceptionWithTheDeviceText()
        {
            using (Configuration config = new Configuration())
            {
                GeneralException e = Assert.Throws<GeneralException>(() => config.GetParameter("No,Such,Parameter"));
                // An unknown parameter name gives code 101, for both reading and writing.
                Assert.Equal(101, e.ErrorCode);
                Assert.Equal("No such parameter", e.Message);
                Assert.Equal(101, Assert.Throws<GeneralException>(() => config.SetParameter("No,Such,Parameter", 1)).ErrorCode);

                e = Assert.Throws<GeneralException>(() => config.ReadFile("/nonexistent/settings.txt"));
                Assert.Equal(102, e.ErrorCode);
            }
        }
    }
}
