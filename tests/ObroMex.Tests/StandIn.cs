using System.Runtime.InteropServices;

namespace ObroMex.Tests
{
    /// <summary>
    /// The stand-in device's test-side controls.
    /// </summary>
    static class StandIn
    {
        const string Library = "/system/usr/lib/libidlprinter.so";

        /// <summary>A touch: kind 0 down, 1 up, 2 move. Returns the touched object's id, 0 for none.</summary>
        [DllImport(Library)]
        public static extern int idlStubTouch(int kind, int x, int y);

        /// <summary>A key event; 1 when a callback got it.</summary>
        [DllImport(Library)]
        public static extern int idlStubKey(int keycode);

        /// <summary>A Bluetooth device comes in range; an empty pin is none.</summary>
        [DllImport(Library)]
        public static extern int idlStubBtAddDevice(string name, string addr, string pin);

        /// <summary>A remote Bluetooth client asks to connect.</summary>
        [DllImport(Library)]
        public static extern int idlStubBtIncoming();

        /// <summary>Remote Bluetooth device number dev drops the connection.</summary>
        [DllImport(Library)]
        public static extern int idlStubBtDisconnect(int dev);
    }
}
