/*
 * Binds the functions of one native printer library so managed code can call them, and turns the
 * library's integer status codes into exceptions. The imports are grouped by subsystem:
 * communication, drawing, barcode and text rendering, print control, cutter, configuration, touch
 * UI, LEDs, status and security. Each import returns an int, which callers can pass to
 * HandleError. HandleError lets 0 through, throws a generic exception for -1, and asks the library
 * for a message for any other code. CommonInit should run once before the library is used, so that
 * idlProcessExit is called when the process exits.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ObroMex {
	/// <summary>
	/// The only state here is the commonInited flag. Everything else is a stateless passthrough, so
	/// any order the native subsystems need must be kept by the caller.
	/// </summary>
	internal static class NativeMethods
    {
		/// <summary>
		/// Private, and read only by HandleError, which treats these two codes differently from all
		/// other values.
		/// </summary>
		private enum ReturnValue
		{
		    /// <summary>
		    /// HandleError maps this value to an exception whose ErrorCode is 0, not -1, so the
		    /// original code is not kept in the exception.
		    /// </summary>
		    TASK_ERROR = -1,
		    TASK_OK = 0
		};

		/// <summary>
		/// Success, and the two answers of the native calls that return a boolean.
		/// </summary>
		public enum ReturnType
		{
		    /// <summary>
		    /// SUCCESS and RETURN_BOOL_FALSE both have the value 0. A returned 0 therefore compares
		    /// equal to both names, and only the call that produced it tells which meaning applies.
		    /// </summary>
		    SUCCESS = 0,
		    RETURN_BOOL_FALSE = 0,
		    RETURN_BOOL_TRUE = 1
		};

		/// <summary>
		/// The runtime turns each of these delegates into a native function pointer when it is
		/// passed to a registration import. The caller must hold a managed reference to the
		/// delegate for as long as native code may call it. Otherwise the garbage collector can
		/// reclaim it and the native side is left calling a dead pointer.
		/// </summary>
		public delegate void PrintCallback(int status);
		public delegate void CloseCallback();
		public delegate void ConfigurationCallback(string parameterName);
		public delegate void ButtonCallback(int keycode);
		public delegate void StatusCallback(int status, int active, int cur, int total);
		/// <summary>
		/// All four arguments arrive as raw IntPtr values. They are not marshaled into managed
		/// objects, so reading them needs further native calls such as idlUIEventGetXCoord.
		/// </summary>
		public delegate void Callback(IntPtr data, IntPtr evas, IntPtr evasObject, IntPtr ev);
		/// <summary>
		/// The int returned from managed code goes back to the native caller, which decides what
		/// the value means.
		/// </summary>
		public delegate int TimerCallback(IntPtr data);
		
		/// <summary>
		/// Set only by CommonInit and never cleared here. It keeps the ProcessExit handler from
		/// being attached more than once while the class is loaded.
		/// </summary>
		private static bool commonInited = false;
		
		/// <summary>
		/// The library is found by absolute path and loaded lazily. If the file is missing,
		/// DllNotFoundException is thrown at the first call into any import, not at startup. No
		/// CharSet or CallingConvention is given, so the runtime defaults apply to every import in
		/// this class.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitCommunication();
		
		/// <summary>
		/// Each subsystem has an Init import and a matching Cleanup import. This class does not
		/// record which subsystems were initialized, so pairing and ordering them is up to the
		/// caller.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupCommunication();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComAutohunt();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComAutohunt();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComBtClient();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComBtClient();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComBtListener();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComBtListener();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComIndustrial();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComIndustrial();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComSerial();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComSerial();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComTcpClient();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComTcpClient();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComTcpListener();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComTcpListener();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitComUsbHost();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupComUsbHost();

		/// <summary>
		/// Both industrial port calls take a plain int port number, and the setter also takes an
		/// int signal. No range is checked on the managed side.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComIndustrialSetPort( int port, int sig);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComIndustrialGetPort( int port);

		/// <summary>
		/// Output text comes back through a StringBuilder that the caller allocates. Give it a
		/// capacity of at least maxlength and pass that same number, as HandleError does with 100
		/// and 100 for idlGetErrorString.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComUsbGetHIDName(string portName, 
			StringBuilder hidName, int maxlength);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtHasPendingClients();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtAcceptClient();

		/// <summary>
		/// The close callback is registered per device id. Keep the delegate referenced until the
		/// device is closed or no more calls are expected.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtRegisterCloseCallback(int devId, 
			CloseCallback callbackP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComConfigureTTY(string deviceName);
		
		
		/// <summary>
		/// Discovery takes a duration and a device cap. idlComBtClientGetDiscovered then reads one
		/// entry at a time by index into two caller-sized buffers, one for the name and one for the
		/// address, each with its own length.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtClientDiscover(int duration, 
			int maxDevices);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtClientGetDiscovered(int no, 
			StringBuilder name, int nameLen, StringBuilder addr,
			int addrLen);
	
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtClientConnect(string addr,
			string pin);
	
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtHasPendingHidClients();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComBtAcceptHidClient();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlComUpdateDataLED();

		/// <summary>
		/// Only idlInitDrawing takes the canvas size, and it returns an int. The calls that follow
		/// either take an int id (clear, select, cleanup, export, mirror) or take no id at all.
		/// Those without an id act on drawing state held on the native side.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitDrawing(int width, int height, 
			int leftmargin);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupDrawing(int id);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlClearDrawing(int id);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSelectDrawing(int id);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetPrintPosition(int x, int y );

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetAlignment(int align);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetDirection(int dir);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetMagnification(int widthmag, 
			int heightmag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetClipping(int flag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlExportImageBuffer(int id, string filename);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlMirrorImageBufferVertical(int id);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlMirrorImageBufferHorizontal(int id);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetRenderedWidth();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetRenderedHeight();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlImageBufPngGen();

		/// <summary>
		/// Barcode setup calls such as type, font, height, ratio and options come before
		/// idlRenderBarcode. idlSetBarcodeDefault takes no arguments.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSelectBarcode(string type);

		/// <summary>
		/// The byte array is marshaled as a pointer to its first element, and its size is not
		/// passed on its own. length is the only bound the native side receives, so it must not
		/// exceed data.Length. For example, rendering the first 5 bytes of a 12-byte array passes
		/// 5.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderBarcode(byte[] data, int length);

		/// <summary>
		/// All ten parameters are ints apart from the name and are bound by position. Swapping two
		/// of them still compiles, so argument order must be checked against the native signature.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeFont(string name, int height,
			int slant, int dist, int widthMag,
			int heightMag, int widthEnlarge, int align,
			int horOffs, int verOffs);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeEnc(int encodingId);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeDisableText();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeHeight(int height);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeWidthMag(int widthmag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeRatio(int wide, int narrow);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeFaultyDotAdj(int left, int right);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeDefault();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBarcodeOption(int optid, int optval);

		/// <summary>
		/// The text settings (encoding, font, size, slant, width ratio) are plain setters with no
		/// id. They shape the idlRenderText and text-box calls made after them.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetTextCharEncoding (int encodingId);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetTextFont(string name);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetTextSize(int points);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetTextSlant(int slant);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetTextSizeRatio(int widthEnlargement);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderText(byte[] data, int length);

		/// <summary>
		/// Same byte-array and length rule as idlRenderText, plus two int arguments, startc and
		/// stopc, which are passed through unchanged.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderInlineFormText(byte[] data, int length, 
			int startc, int stopc);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderImage(string imagename);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderBox(int width, int height,
			int linewidth);
        
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderEllipse(int width, int height,
			int linewidth);
        
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderLine(int x1, int y1, int x2, int y2,
			int linewidth);

		/// <summary>
		/// The two delimiter arrays are passed without lengths, so how much of them is read is
		/// decided on the native side. The data array follows the usual explicit-length rule.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderTextBox(byte[] data, int length, 
			int boxWidth, int boxHeight, int lineWidth,
			int horizontalOffset, int verticalOffset,
			byte[] lineDelimiter, byte[] softDelimiter);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRenderInlineFormTextBox(byte[] data, int length, 
			int boxWidth, int boxHeight, int lineWidth,
			int horizontalOffset, int verticalOffset,
			byte[] lineDelimiter, byte[] softDelimiter,
			int startc, int stopc);		

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitPrintControl();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupPrintControl();

		/// <summary>
		/// The feed, print and cut calls below take only ints, such as flags, copy counts, lengths
		/// and dots. None of them is checked in managed code.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlTestFeed(int leakyflag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlPrintFeed(int copies);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlPrintTestLabel(int testlabel);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlFormFeed(int length);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanFeed(int length);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetDetectionMode(int mode);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetPrintMethod(int method);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetPrintSpeed(int speed);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetStartAdjust(int dots);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetStopAdjust(int dots);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetTphWidth();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetTphResolution();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetLabelTaken();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetBatchOptimize(int flag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCut();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetAutoCut(int flag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetCutFeedDistance(int distance);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSetPartialCut(int flag);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupCutter();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitCutter();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetCutterDistance();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetPrintedQuantity();
        
		/// <summary>
		/// Only one print delegate is passed in, and idlUnregisterCallbackPrint takes no argument.
		/// Keep the delegate referenced from registration until unregistration.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRegisterCallbackPrint(
			PrintCallback callbackP);
        
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUnregisterCallbackPrint();
	    
		/// <summary>
		/// HandleError uses this import to turn a status code into message text.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetErrorString(int errorcode, 
			StringBuilder errorstring, int maxlength);
        
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlLogWarning(string msg);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitConfiguration();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupConfiguration();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCfgExportAll(string filename);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCfgImport(string filename);

		/// <summary>
		/// Parameters are set and read by name as strings. idlCfgGet returns the value through a
		/// caller-sized StringBuilder, with maxlength as its only bound.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCfgSet(string parameter, 
			string parameterValue);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCfgGet(string parameter, 
			StringBuilder parameterValue, int maxlength);

		/// <summary>
		/// The native side supplies the parameter name, which arrives as a managed string through
		/// default marshaling.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRegisterCallbackConfiguration(
			ConfigurationCallback callbackP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUnregisterCallbackConfiguration();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitUI();

		/// <summary>
		/// The int argument is passed through unchanged, and its meaning is decided on the native
		/// side.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupUI(int restartNormalUI);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitUICanvas();
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupUICanvas();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIMainLoop();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIStopMainLoop();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIShowObject(int objectId);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIHideObject(int objectId);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIRemoveObject(int objectId);
		
		/// <summary>
		/// Colors are passed as one uint named rgbaColor. x, y, xs and ys give position and size,
		/// and layer is a separate int.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUICreateTextObject(int x, int y, int xs, int ys,
			int layer, string text, string fontName, int fontSize, 
			uint rgbaColor);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUpdateTextProperties(int objectId, string text,
			string fontName, int fontSize, uint rgbaColor);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUICreateImageObject(int x, int y, int xs, int ys,
			int layer, string filepath);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUpdateImageProperties(int objectId, 
			string filepath);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUICreateRectangleObject(int x, int y, int xs, int ys,
			uint rgbaColor);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUICreateLineObject(int x, int y, int x2, int y2,
			uint rgbaColor);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUpdateLinePropertiesObject(int objectId, int x, int y,
			int x2, int y2, uint rgbaColor);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUpdateColor(int objectId, uint rgbaColor);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUpdateGeometry(int objectId, int x, int y, int xs, 
			int ys);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUpdateLayer(int objectId, int layer);

		/// <summary>
		/// Mouse callbacks are registered and unregistered per object id with a delegate. The same
		/// delegate must stay referenced while it is registered.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIRegisterCallbackMouseUp(int objectId, 
			Callback callbackFuncP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUnregisterCallbackMouseUp(int objectId,
			Callback callbackFuncP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIRegisterCallbackMouseDown(int objectId, 
			Callback callbackFuncP);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUnregisterCallbackMouseDown(int objectId,
			Callback callbackFuncP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIRegisterCallbackMouseMove(int objectId, 
			Callback callbackFuncP);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUnregisterCallbackMouseMove(int objectId,
			Callback callbackFuncP);
		
		/// <summary>
		/// Unlike the mouse callbacks, a timer is unregistered by an int id and not by its
		/// delegate. Keep that delegate referenced until the timer has been unregistered.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIRegisterCallbackTimer(int msInterval,
			TimerCallback callbackFuncP);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUnregisterCallbackTimer(int timerId);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitUIKeypad();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupUIKeypad();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIRegisterCallbackButton(ButtonCallback callbackP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIUnregisterCallbackButton();

		/// <summary>
		/// LEDs are addressed by an int id, and each has its own init and cleanup calls.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitUILED(int ledid);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupUILED(int ledid);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetLED(int ledid);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUISetLED(int ledid, int ledstate);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetWidth();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetHeight();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetTouch();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetDisplay();
		
		/// <summary>
		/// Both coordinate readers take the opaque event pointer and return an int read on the
		/// native side.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIEventGetXCoord(IntPtr evas_event_data);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIEventGetYCoord(IntPtr evas_event_data);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUISetDirtyArea(int x, int y, int w,
			int h);
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetObjectHeight(int objectId);
		
		
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUIGetObjectWidth(int objectId);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitStatus();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupStatus();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlRegisterCallbackStatus(StatusCallback callbackP);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlUnregisterCallbackStatus();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetState();

		/// <summary>
		/// The managed array is marshaled as a pointer to its first element. maxlen is the only
		/// bound passed to native code, so it should not exceed states.Length.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlGetStates(int maxlen, int[] states);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlInitSecurity();

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlCleanupSecurity();

		/// <summary>
		/// Same StringBuilder buffer pattern as idlCfgGet, with maxlength matching the builder's
		/// capacity.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSecGetUser(StringBuilder username, int maxlength);

		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlSecSetUser(string username);

		/// <summary>
		/// Called from the ProcessExit handler that CommonInit attaches.
		/// </summary>
		[DllImport("/system/usr/lib/libidlprinter.so")]
        public static extern int idlProcessExit();

		/// <summary>
		/// Returns normally only for 0. Every other value throws GeneralException, including
		/// positive ones, so only pass results that use this status convention. For example, status
		/// 7 produces the library's message for 7 with ErrorCode 7.
		/// </summary>
		public static void HandleError(int status) {

            switch (status)
            {
                // 0 means success and needs no work.
                case (int)ReturnValue.TASK_OK:
                    break;

                // -1 gets a fixed message without a native lookup, and ErrorCode 0 is stored
                // instead of -1.
                case (int)ReturnValue.TASK_ERROR:
                    throw new GeneralException("Unspecified error") { ErrorCode = 0 };

                default:
                    // The builder's capacity and the maxlength passed both equal 100, so the
                    // message is bounded by that size. Whatever text the call leaves in the
                    // builder becomes the exception message.
                    StringBuilder statusString = new StringBuilder(100);
                    idlGetErrorString(status, statusString, 100);
                    throw new GeneralException(statusString.ToString()) { ErrorCode = status };
            }
		}
		
		/// <summary>
		/// The runtime calls this method when AppDomain.ProcessExit is raised. The sender and
		/// arguments are not used.
		/// </summary>
		private static void ProcessExit(object obj, EventArgs eventArgs)
		{
			// The status from idlProcessExit is discarded and not passed to HandleError, so no
			// exception is raised during exit.
			idlProcessExit();
        }

		/// <summary>
		/// Attaches the exit handler the first time it is called. Later calls see commonInited set
		/// to true and do nothing, so the handler is never attached twice.
		/// </summary>
		public static void CommonInit()
		{
          if(commonInited == false)
		  {
            // Attaching is not undone anywhere in this class. The handler stays attached for the
            // rest of the process.
            AppDomain.CurrentDomain.ProcessExit += 
				new EventHandler(ProcessExit);
	
			commonInited = true;
		  }

		}
    }
}
