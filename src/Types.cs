using System;

namespace ObroMex
{
    /// <summary>
    /// A position in dots: X to the right, Y down.
    /// </summary>
    public struct Point
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    /// <summary>
    /// A width and height in dots.
    /// </summary>
    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }

    /// <summary>
    /// A display colour, packed for the native side as R &lt;&lt; 24 | G &lt;&lt; 16 | B &lt;&lt; 8 | A.
    /// </summary>
    public struct Color
    {
        /// <summary>
        /// Creates an opaque colour (alpha 0xFF).
        /// </summary>
        public Color(byte red, byte green, byte blue)
        {
            RGBA = ((uint)red << 24) | ((uint)green << 16) | ((uint)blue << 8) | 0xFF;
        }

        public uint RGBA { get; set; }
    }

    /// <summary>
    /// A Bluetooth device found by BluetoothClient.DiscoverDevices.
    /// </summary>
    public class BluetoothDeviceInfo
    {
        public string DeviceName { get; set; }

        public string DeviceAddress { get; set; }
    }

    /// <summary>
    /// A failure reported by the printer's native library.
    /// </summary>
    public class GeneralException : Exception
    {
        public GeneralException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The native error code.
        /// </summary>
        public int ErrorCode { get; set; }
    }
}
