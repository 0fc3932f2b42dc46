/*
 * Checks each communication class against the library's simulated device, which the idlStub calls
 * drive from the test side. Bluetooth devices, incoming connections and disconnects are injected
 * before the code under test sees them. Serial and USB port listing is checked by creating device
 * files under /dev and deleting them again. Settings changed through Configuration are
 * process-wide, so each test sets back what it changed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using static ObroMex.Tests.StandIn;

namespace ObroMex.Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// Writes to the stream and reads the remote device's echo back.
        /// </summary>
        static void AssertEchoes(Stream stream)
        {
            // The remote side echoes what it receives, so the three bytes written here should come
            // back unchanged.
            byte[] sent = { 1, 2, 3 }, received = new byte[3];
            stream.Write(sent, 0, 3);
            stream.Flush();
            // The read runs on a task so that a missing echo fails the test after 5 seconds
            // instead of blocking forever.
            Task<int> read = Task.Run(() =>
            {
                int count = 0;
                while (count < 3)
                {
                    // Read may return fewer bytes than asked, so the loop keeps going until all
                    // three bytes are in.
                    count += stream.Read(received, count, 3 - count);
                }
                return count;
            });
            Assert.True(read.Wait(5000));
            Assert.Equal(sent, received);
        }

        [Fact]
        public void CommunicationStartsAndIsDisposed()
        {
            Communication communication = new Communication();
            communication.Dispose();
            // A second Dispose must not throw.
            communication.Dispose();
        }

        [Fact]
        public void AutohuntSelectsTheStreamWithData()
        {
            using (Communication.Autohunt hunt = new Communication.Autohunt())
            using (UI.LED led = new UI.LED(LEDId.DataWired))
            {
                byte[] buffer = new byte[16];
                // SwitchTimeout is in milliseconds; 50 keeps the wait in the later switch test
                // short.
                hunt.SwitchTimeout = 50;
                // Before any stream is added, Read returns 0 bytes.
                Assert.Equal(0, hunt.Read(buffer, 0, 16));

                led.State = LEDState.Off;
                // The second stream holds three readable bytes and the first is empty, so the
                // first read has to come from the second stream.
                MemoryStream first = new MemoryStream(), second = new MemoryStream(new byte[] { 1, 2, 3 }, 0, 3, true, true);
                hunt.AddStream(first);
                hunt.AddStream(second);
                Assert.Equal(3, hunt.Read(buffer, 0, 16));
                Assert.Same(second, hunt.SelectedStream);
                // Selecting a stream turns the DataWired LED on, which is why it was switched off
                // just before.
                Assert.Equal(LEDState.On, led.State);

                // The selected stream is polled first while it has data.
                first.Write(new byte[] { 5 }, 0, 1);
                // Write left the first stream's position after the byte 5, so it is rewound to
                // make that byte readable. The second stream is rewound too, so it again offers
                // three bytes.
                first.Position = 0;
                second.Position = 0;
                Assert.Equal(3, hunt.Read(buffer, 0, 16));
                Assert.Same(second, hunt.SelectedStream);

                // With none on it, the hunt switches after SwitchTimeout.
                Stopwatch watch = Stopwatch.StartNew();
                // The second stream is now at its end, so after waiting SwitchTimeout the hunt
                // moves to the first stream and reads its single byte.
                Assert.Equal(1, hunt.Read(buffer, 0, 16));
                Assert.True(watch.ElapsedMilliseconds >= 50);
                Assert.Same(first, hunt.SelectedStream);
                Assert.Equal(5, buffer[0]);

                Assert.Equal(1, hunt.Write(new byte[] { 9 }, 0, 1));
                // Write goes to the selected stream: the first stream grows from 1 to 2 bytes and
                // the second stays at 3.
                Assert.Equal(new long[] { 2, 3 }, new[] { first.Length, second.Length });

                hunt.RemoveStream(first);
                // Removing the selected stream leaves no stream selected.
                Assert.Null(hunt.SelectedStream);
            }
        }

        [Fact]
        public void BluetoothClientDiscoversConnectsAndTalks()
        {
            // Scanner needs no PIN; Keyboard needs PIN 1234.
            idlStubBtAddDevice("Scanner", "00:11:22:33:44:55", "");
            idlStubBtAddDevice("Keyboard", "00:11:22:33:44:66", "1234");
            using (Communication.BluetoothClient client = new Communication.BluetoothClient())
            {
                BluetoothDeviceInfo[] found = client.DiscoverDevices(1, 16);
                Assert.Contains(found, d => d.DeviceName == "Scanner" && d.DeviceAddress == "00:11:22:33:44:55");
                BluetoothDeviceInfo keyboard = found.Single(d => d.DeviceName == "Keyboard");
                Assert.Equal("00:11:22:33:44:66", keyboard.DeviceAddress);

                // A wrong PIN does not throw; the client just stays unconnected.
                client.Connect(keyboard, "0000");
                Assert.False(client.Connected);
                client.Connect(keyboard, "1234");
                Assert.True(client.Connected);
                AssertEchoes(client.GetStream());
                client.Close();
                Assert.False(client.Connected);

                // The overload without a PIN connects to Scanner, the device that has no PIN.
                client.Connect(found.Single(d => d.DeviceName == "Scanner"));
                Assert.True(client.Connected);
                client.Close();
                Assert.Throws<ArgumentNullException>(() => client.Connect(null));
            }
        }

        [Fact]
        public void BluetoothListenerKeepsItsSettingsAndAcceptsClients()
        {
            using (Configuration config = new Configuration())
            using (Communication.BluetoothListener listener = new Communication.BluetoothListener())
            {
                // A new listener starts with these values: security off, name Printer, passkey
                // 0000, discoverable, not reserved.
                Assert.Equal(BluetoothSecurity.Disable, listener.Security);
                Assert.Equal(("Printer", "0000", true, false), (listener.DeviceName, listener.Passkey, listener.Discover, listener.Reserve));

                listener.Security = BluetoothSecurity.AuthenticationEncrypt;
                listener.Discover = false;
                // The property setters write through to the Bluetooth configuration parameters.
                Assert.Equal("Auth+Encrypt", config.GetParameter("Communications,Bluetooth,Security"));
                Assert.Equal("Disable", config.GetParameter("Communications,Bluetooth,Discover"));
                using (Communication.BluetoothListener again = new Communication.BluetoothListener())
                {
                    // A second listener reads the values back from the configuration, so they
                    // outlive the listener that set them.
                    Assert.Equal((BluetoothSecurity.AuthenticationEncrypt, false), (again.Security, again.Discover));
                }
                // The shared settings are set back for the tests that follow.
                listener.Security = BluetoothSecurity.Disable;
                listener.Discover = true;

                Assert.False(listener.Pending());
                idlStubBtIncoming();
                // Pending turns true only after idlStubBtIncoming injects a connection request.
                Assert.True(listener.Pending());
                using (Communication.BluetoothClient client = listener.AcceptBluetoothClient())
                {
                    Assert.True(client.Connected);
                    FileStream stream = client.GetStream();
                    AssertEchoes(stream);
                    // The accepted stream's name ends in the remote device number. For
                    // /dev/ttyBT0, for example, the number 0 is passed to idlStubBtDisconnect.
                    Assert.Equal(0, idlStubBtDisconnect(int.Parse(stream.Name.Substring("/dev/ttyBT".Length))));
                    Assert.False(client.Connected);
                }
                // Once the one pending request has been taken, a further accept returns null.
                Assert.Null(listener.AcceptBluetoothClient());
            }
        }

        [Fact]
        public void IndustrialPortKeepsItsStateAndRefusesUnknownPorts()
        {
            using (Communication.IndustrialInterface industrial = new Communication.IndustrialInterface())
            {
                industrial.SetPort(2, true);
                Assert.True(industrial.GetPort(2));
                industrial.SetPort(2, false);
                Assert.False(industrial.GetPort(2));
                // Port 9 is refused with error code 107 on both reading and writing.
                Assert.Equal(107, Assert.Throws<GeneralException>(() => industrial.GetPort(9)).ErrorCode);
                Assert.Equal(107, Assert.Throws<GeneralException>(() => industrial.SetPort(9, true)).ErrorCode);
            }
        }

        [Fact]
        public void SerialPortTakesTheComSettings()
        {
            // In this check, the COM2 settings are the ones applied to /dev/ttyS1.
            const string com2 = "Communications,Serial,COM2,";
            using (Configuration config = new Configuration())
            {
                config.SetParameter(com2 + "Baud Rate", 19200);
                config.SetParameter(com2 + "Data Bits", 7);
                config.SetParameter(com2 + "Parity", "Even");
                config.SetParameter(com2 + "Stop Bits", 2);
                config.SetParameter(com2 + "Flow Control,Hardware", "Enable");
                config.SetParameter(com2 + "Flow Control,XON/XOFF From", "Enable");
                using (Communication.SerialPort port = new Communication.SerialPort("/dev/ttyS1"))
                {
                    // Hardware flow control and XON/XOFF together map to RequestToSendXOnXOff.
                    Assert.Equal((19200, 7, System.IO.Ports.Parity.Even, System.IO.Ports.StopBits.Two, System.IO.Ports.Handshake.RequestToSendXOnXOff),
                        (port.BaudRate, port.DataBits, port.Parity, port.StopBits, port.Handshake));
                }
                config.SetParameter(com2 + "Flow Control,XON/XOFF From", "Disable");
                using (Communication.SerialPort port = new Communication.SerialPort("/dev/ttyS1"))
                {
                    // With XON/XOFF turned off, hardware flow control alone maps to RequestToSend.
                    Assert.Equal(System.IO.Ports.Handshake.RequestToSend, port.Handshake);
                }
                using (Communication.SerialPort port = new Communication.SerialPort("/dev/ttyS9"))
                {
                    // /dev/ttyS9 gets none of the COM2 values; it opens with 9600 baud, 8 data
                    // bits and no handshake.
                    Assert.Equal((9600, 8, System.IO.Ports.Handshake.None), (port.BaudRate, port.DataBits, port.Handshake));
                }
                // The process-wide COM2 settings are put back for the tests that follow.
                config.SetParameter(com2 + "Baud Rate", 9600);
                config.SetParameter(com2 + "Data Bits", 8);
                config.SetParameter(com2 + "Parity", "None");
                config.SetParameter(com2 + "Stop Bits", 1);
                config.SetParameter(com2 + "Flow Control,Hardware", "Disable");
            }

            File.WriteAllText("/dev/ttyS77", string.Empty);
            string[] names = Communication.SerialPort.GetPortNames();
            File.Delete("/dev/ttyS77");
            Assert.Contains("/dev/ttyS77", names);
            // Every listed name starts with /dev/ttyS.
            Assert.All(names, name => Assert.StartsWith("/dev/ttyS", name));
        }

        [Fact]
        public void TcpClientAndListenerExchangeBytes()
        {
            // Port 0 lets the system choose a free port, which LocalEndpoint then reports.
            using (Communication.TcpListener listener = new Communication.TcpListener(IPAddress.Loopback, 0))
            {
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                using (Communication.TcpClient client = new Communication.TcpClient(IPAddress.Loopback.ToString(), port))
                using (System.Net.Sockets.TcpClient server = listener.AcceptTcpClient())
                {
                    client.GetStream().Write(new byte[] { 7, 8 }, 0, 2);
                    byte[] received = new byte[2];
                    // ReadExactly blocks until both bytes have arrived.
                    server.GetStream().ReadExactly(received, 0, 2);
                    Assert.Equal(new byte[] { 7, 8 }, received);
                }
                listener.Stop();
            }
        }

        [Fact]
        public void UsbHostOpensTheDeviceAndListsPorts()
        {
            // An ordinary temporary file serves as the device, so written bytes can be read back
            // from disk.
            string device = Path.GetTempFileName();
            using (Communication.USBHost usb = new Communication.USBHost(device))
            {
                Assert.Equal(string.Empty, usb.HIDName);
                usb.Open();
                Assert.True(usb.IsOpen);
                System.IO.FileStream stream = usb.GetStream();
                usb.Open();
                // A second Open keeps the same stream open.
                Assert.Same(stream, usb.GetStream());
                usb.GetStream().Write(new byte[] { 4, 2 }, 0, 2);
                usb.Close();
                Assert.False(usb.IsOpen);
                // Close flushes the write, so both bytes are in the file.
                Assert.Equal(new byte[] { 4, 2 }, File.ReadAllBytes(device));
            }
            File.Delete(device);
            // Once the device file is gone, the constructor throws with error code 108.
            Assert.Equal(108, Assert.Throws<GeneralException>(() => new Communication.USBHost(device)).ErrorCode);

            File.WriteAllText("/dev/ttyUSB7", string.Empty);
            File.WriteAllText("/dev/ttyUSBD7", string.Empty);
            string[] names = Communication.USBHost.GetPortNames();
            File.Delete("/dev/ttyUSB7");
            File.Delete("/dev/ttyUSBD7");
            Assert.Contains("/dev/ttyUSB7", names);
            // Names under the /dev/ttyUSBD prefix are left out even though they also start with
            // /dev/ttyUSB.
            Assert.DoesNotContain("/dev/ttyUSBD7", names);
        }
    }
}
