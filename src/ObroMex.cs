/*
 * Wraps a native printer user-interface library in managed classes: UI and its nested Canvas,
 * Keypad, LED and Canvas.Timer each initialize their part of the native library in the constructor
 * and run the matching cleanup in Dispose or the finalizer. Canvas keeps a linked list of drawable
 * objects derived from Canvas.Base (Image, Line, Rectangle, Text). Each object stores the native
 * object id returned when it is created and sends every property change to the native side, and
 * several setters then ask the owning Canvas to refresh. Mouse, key and timer events arrive
 * through native callbacks into the Backend* methods, which build event args and invoke the
 * managed subscribers. Mouse and key callbacks are registered with the native side when the first
 * managed subscriber arrives and dropped when the last one leaves. The enums at the end give named
 * integer codes for states, detection modes, encodings, LEDs, test labels and Bluetooth security.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ObroMex
{
    /// <summary>
    /// This class provides an interface for user interface related printer functions.
    /// </summary>
    public class UI : IDisposable
    {
        #region Constructor & Desctructor

        /// <summary>
        /// Runs the shared NativeMethods.CommonInit before the UI-specific init, then hands the
        /// init return code to NativeMethods.HandleError. Each instance stands for one idlInitUI
        /// call, which Dispose later pairs with idlCleanupUI.
        /// </summary>
        public UI()
        {
            NativeMethods.CommonInit();

            int returnCode = NativeMethods.idlInitUI();
            NativeMethods.HandleError(returnCode);
        }

        /// <summary>
        /// The finalizer passes false, so only the native cleanup runs; the disposing branch has
        /// nothing to release anyway.
        /// </summary>
        ~UI()
        {
            Dispose(false);
        }

		/// <summary>
		/// Guards the cleanup so that a second Dispose call does not call idlCleanupUI again.
		/// </summary>
		private bool disposed = false;
		
		/// <summary>
		/// After an explicit Dispose, SuppressFinalize also keeps the finalizer from reaching
		/// Dispose(false) later.
		/// </summary>
		public void Dispose()
		{
		    Dispose(true);
		    //Suppress the call to the destructor, since that is potentially expensive
		    GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The native cleanup sits outside the disposing branch, so it runs on both the explicit
		/// path and the finalizer path; its return code goes through HandleError like the init
		/// code.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		    if (!disposed)
		    {
		        if (disposing)
		        {
		        }

                int returnCode = NativeMethods.idlCleanupUI(1);
                NativeMethods.HandleError(returnCode);
            }

		    disposed = true;
		}
		
        #endregion

        #region Canvas

        /// <summary>
        /// This class provides an interface on the printers visible user interface area, 
        /// that is the 240x320 LCD touchscreen. 
        /// Each instance of this class manages one window. When the destructor is called, 
        /// the window is cleared and therefore no longer visible. \warning The Canvas class 
        /// gives no warning when it clears the window, for instance when going out of scope.
        /// </summary>
        public class Canvas : IDisposable
        {
            #region Constructor & Desctructor

            /// <summary>
            /// Width, height and the touch and display flags are read from the native library right
            /// after idlInitUICanvas and cached. They are never re-read, so Width, Height, HasTouch
            /// and HasDisplay report the values seen at construction. The native integer flags
            /// become bools through Convert.ToBoolean, so any nonzero value counts as true.
            /// </summary>
            public Canvas()
            {
                NativeMethods.CommonInit();

                int returnCode = NativeMethods.idlInitUICanvas();
                width = NativeMethods.idlUIGetWidth();
                height = NativeMethods.idlUIGetHeight();
                hasTouch = Convert.ToBoolean(NativeMethods.idlUIGetTouch());
                hasDisplay = Convert.ToBoolean(NativeMethods.idlUIGetDisplay());
                NativeMethods.HandleError(returnCode);

                // Every canvas starts with a black rectangle covering its full width and height.
                // It sits on layer Int16.MinValue (-32768), numerically below the layer 0 that
                // Image and Text give themselves, and it is added through AddObject so it is shown
                // and tracked in canvasObjects like any other object.
                background = new Rectangle(0, 0, width, height, new Color(0x00, 0x00, 0x00));
                background.Layer = Int16.MinValue;
                AddObject(background);
            }

            ~Canvas()
            {
                Dispose(false);
            }

            private int width;
            private int height;
            private Rectangle background;
            private bool disposed = false;
            /// <summary>
            /// The initial true values are always overwritten by the native queries in the
            /// constructor.
            /// </summary>
            private bool hasTouch = true;
            private bool hasDisplay = true;



            /// <summary>
            /// Objects attached to this canvas, in the order they were added, including the
            /// background rectangle. AddObject appends, RemoveObject removes the first matching
            /// entry, and Clear empties the list. Nothing prevents the same object from being added
            /// twice.
            /// </summary>
            LinkedList<ObroMex.UI.Canvas.Base> canvasObjects = new LinkedList<ObroMex.UI.Canvas.Base>();

            public int Width
            {
                get { return width; }
            }

            public int Height
            {
                get { return height; }
            }

            public bool HasTouch
            {
                get { return hasTouch; }
            }

            public bool HasDisplay
            {
                get { return hasDisplay; }
            }

            public void Dispose()
            {
                Dispose(true);
                //Suppress the call to the destructor, since that is potentially expensive
                GC.SuppressFinalize(this);

            }

            /// <summary>
            /// Only the native canvas cleanup runs here; the objects in canvasObjects and the
            /// background rectangle are neither hidden nor disposed by this method.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                    }

                    int returnCode = NativeMethods.idlCleanupUICanvas();
                    NativeMethods.HandleError(returnCode);
                }

                disposed = true;
            }

            #endregion


            /// <summary>
            /// Hands control to the native main loop. Exit's summary describes Exit as the way to
            /// make Run return.
            /// </summary>
            public void Run()
            {
                NativeMethods.idlUIMainLoop();
            }

            /// <summary>
            /// Makes the method Canvas::Run() return. By using this method, 
            /// a termination can be made as expected by a GUI application.
            /// </summary>
            public void Exit()
            {
                NativeMethods.idlUIStopMainLoop();
            }

            /// <summary>
            /// Forces a redraw of the screen, even if the Canvas::Run() function isn't executed currently.
            /// </summary>
            public void Refresh()
            {
                // Passes an all-zero area to idlUISetDirtyArea. Point, Size, Layer,
                // Rectangle.Color and the Text setters call this after each change while the
                // object is attached, so a series of property sets produces one call per set.
                NativeMethods.idlUISetDirtyArea(0, 0, 0, 0);
            }

            /// <summary>
            /// Clears the visible area.
            /// </summary>
            public void Clear()
            {
                // Each attached object, the background included, is hidden and has its canvas
                // back-reference cleared before the list is emptied. A later Remove or Dispose on
                // such an object therefore no longer calls back into this canvas. The objects
                // themselves are not disposed, and their ObjectId is left unchanged.
                foreach (ObroMex.UI.Canvas.Base canvasObject in canvasObjects)
                {

                    canvasObject.Hide();
                    canvasObject.canvas = null;
                }

                // The list is emptied here with RemoveFirst and not inside the foreach above,
                // because changing a LinkedList while it is being enumerated throws.
                while (canvasObjects.Count > 0)
                {
                    canvasObjects.RemoveFirst();
                }

                // The old background was detached above, so its Dispose hides it, drops its
                // callbacks and removes its native object without touching canvasObjects. A fresh
                // black background is then built and added exactly as in the constructor.
                background.Dispose();
                background = new Rectangle(0, 0, width, height, new Color(0x00, 0x00, 0x00));
                background.Layer = Int16.MinValue;
                AddObject(background);
            }

            /// <summary>
            /// Sets the back-reference first, then appends, then shows the native object. An object
            /// that is already attached to another canvas is not taken out of that canvas's list;
            /// its canvas field just switches to this one.
            /// </summary>
            public void AddObject(Base canvasObject)
            {
                canvasObject.canvas = this;
                canvasObjects.AddLast(canvasObject); // add to the end of the list
                canvasObject.Show();
            }

            /// <summary>
            /// Hides the native object, drops it from the list and clears the back-reference. For
            /// an object that is not in the list it still hides and detaches, because
            /// LinkedList.Remove just returns false. The native object is kept, so the same object
            /// can be added again later.
            /// </summary>
            public void RemoveObject(Base canvasObject)
            {
                canvasObject.Hide();
                canvasObjects.Remove(canvasObject);
                canvasObject.canvas = null;
            }

            /// <summary>
            /// Enables canvas += obj. Both operands are checked for null before AddObject runs, and
            /// the same Canvas instance is returned, so after the compound assignment the variable
            /// still refers to the original canvas.
            /// </summary>
            public static Canvas operator +(Canvas canvas, Base canvasObject)
            {
                if (canvas == null)
                {
                    throw new ArgumentNullException("canvas");
                }

                if (canvasObject == null)
                {
                    throw new ArgumentNullException("canvasObject");
                }

                canvas.AddObject(canvasObject);
                return canvas;
            }

            /// <summary>
            /// Enables canvas -= obj with the same null checks, delegating to RemoveObject and
            /// returning the same instance.
            /// </summary>
            public static Canvas operator -(Canvas canvas, Base canvasObject)
            {
                if (canvas == null)
                {
                    throw new ArgumentNullException("canvas");
                }

                if (canvasObject == null)
                {
                    throw new ArgumentNullException("canvasObject");
                }

                canvas.RemoveObject(canvasObject);
                return canvas;
            }


            /// <summary>
            /// Provides data for the Timer.Tick event.
            /// </summary>
            public class TimerEventArgs : EventArgs
            {
                public TimerEventArgs()
                {
                }
            }

            /// <summary>
            /// Provides data for the MouseXXX event.
            /// </summary>
            public class MouseEventArgs : EventArgs
            {
                public MouseEventArgs()
                {
                }

                /// <summary>
                /// Coordinates read from the native event. The Backend* handlers never raise an
                /// event when either X or Y comes back as -1.
                /// </summary>
                public Int32 X
                {
                    get;
                    set;
                }

                public Int32 Y
                {
                    get;
                    set;
                }
            }


            /// <summary>
            /// Represents the method that handles events from the Timer class.
            /// </summary>
            public delegate void TimerEventHandler(Object sender, TimerEventArgs e);

            /// <summary>
            /// Represents the method that handles events from the mouse.
            /// </summary>
            public delegate void MouseEventHandler(Object sender, MouseEventArgs e);

            /// <summary>
            /// The class Base is the base class for all the Canvas objects.
            /// This class cannot be instantiated; either use one of the derived objects, 
            /// or inherit another class.
            /// </summary>
            public abstract class Base : IDisposable
            {
                #region Constructor + Destructor

                /// <summary>
                /// Apart from the parameterless Line constructor, the derived constructors set
                /// geometry through the property setters and then store the id returned by their
                /// native create call in ObjectId.
                /// </summary>
                protected Base()
                {
                }

                /// <summary>
                /// Dispose(false) only marks the object as disposed. Hiding, callback removal and
                /// native removal happen only on an explicit Dispose.
                /// </summary>
                ~Base()
                {
                    Dispose(false);
                }

                bool basedisposed = false;

                public void Dispose()
                {
                    Dispose(true);
                    //Suppress the call to the destructor, since that is potentially expensive
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// The order matters. Hide and Cleanup both use ObjectId, and Remove detaches the
                /// object from its canvas, frees the native object and sets ObjectId to 0, so
                /// Remove must come last. The derived classes call base.Dispose first and keep
                /// their own disposed flag.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!basedisposed)
                    {
                        if (disposing)
                        {
                            Hide();
                            Cleanup();
                            Remove();
                        }
                    }

                    basedisposed = true;
                }

                #endregion

                #region Interface Methods

                /// <summary>
                /// Show and Hide act only on the native object and do not change list membership.
                /// Canvas calls Show from AddObject, and it calls Hide from RemoveObject and Clear.
                /// </summary>
                internal void Show()
                {
                    NativeMethods.idlUIShowObject(ObjectId);
                }

                internal void Hide()
                {
                    NativeMethods.idlUIHideObject(ObjectId);
                }

                /// <summary>
                /// When the object is attached, canvas.RemoveObject hides it and clears the canvas
                /// field before the native object is removed. Afterwards ObjectId is 0.
                /// </summary>
                internal void Remove()
                {
                    if (canvas != null)
                    {
                        canvas.RemoveObject(this);
                    }

                    NativeMethods.idlUIRemoveObject(ObjectId);
                    ObjectId = 0;
                }

                /// <summary>
                /// Unregisters each mouse callback that still has subscribers, passing the stored
                /// delegate. The managed handler lists mouseDown, mouseUp and mouseMove are left as
                /// they are.
                /// </summary>
                internal void Cleanup()
                {
                    if (mouseDown != null)
                    {
                        NativeMethods.idlUIUnregisterCallbackMouseDown(ObjectId, downCallback);
                        downCallback = null;
                    }

                    if (mouseUp != null)
                    {
                        NativeMethods.idlUIUnregisterCallbackMouseUp(ObjectId, upCallback);
                        upCallback = null;
                    }

                    if (mouseMove != null)
                    {
                        NativeMethods.idlUIUnregisterCallbackMouseMove(ObjectId, moveCallback);
                        moveCallback = null;
                    }
                }

                #endregion

                #region Event Handling

                /// <summary>
                /// Custom accessors tie native registration to the managed subscriber list. The
                /// backend callback is registered when the list goes from empty to non-empty, and
                /// it is unregistered when removing a handler would leave the list empty.
                /// </summary>
                public event MouseEventHandler MouseDown
                {
                    add
                    {
                        // if there is a new subscriber, register the event with the backend
                        if (mouseDown == null)
                        {
                            // The delegate is kept in downCallback so that it stays reachable from
                            // this object while the native side may call it, and so that the same
                            // instance can be passed back when unregistering.
                            downCallback = new NativeMethods.Callback(this.BackendEventMouseDown);
                            NativeMethods.idlUIRegisterCallbackMouseDown(ObjectId, downCallback);
                        }

                        mouseDown += value;
                    }

                    remove
                    {
                        // Delegate subtraction tests the outcome in advance. With a single handler
                        // h subscribed, mouseDown - h is null, so the native side is told before
                        // the list is updated. Removing a handler that was never subscribed leaves
                        // mouseDown unchanged and non-null, so nothing is unregistered.
                        if (mouseDown != null && mouseDown - value == null)
                        {
                            // if the last subscriber is gone, unregister the event 
                            // with the backend
                            NativeMethods.idlUIUnregisterCallbackMouseDown(ObjectId, downCallback);
                            downCallback = null;
                        }

                        mouseDown -= value;
                    }
                }

                /// <summary>
                /// Uses the same registration scheme as MouseDown, with upCallback and the native
                /// mouse-up functions.
                /// </summary>
                public event MouseEventHandler MouseUp
                {
                    add
                    {
                        // if there is a new subscriber, register the event with the backend
                        if (mouseUp == null)
                        {
                            upCallback = new NativeMethods.Callback(this.BackendEventMouseUp);
                            NativeMethods.idlUIRegisterCallbackMouseUp(ObjectId, upCallback);
                        }

                        mouseUp += value;
                    }

                    remove
                    {
                        if (mouseUp != null && mouseUp - value == null)
                        {
                            // if the last subscriber is gone, unregister the event 
                            // with the backend
                            NativeMethods.idlUIUnregisterCallbackMouseUp(ObjectId, upCallback);
                            upCallback = null;
                        }

                        mouseUp -= value;
                    }
                }

                /// <summary>
                /// Uses the same registration scheme as MouseDown, with moveCallback and the native
                /// mouse-move functions.
                /// </summary>
                public event MouseEventHandler MouseMove
                {
                    add
                    {
                        // if there is a new subscriber, register the event with the backend
                        if (mouseMove == null)
                        {
                            moveCallback = new NativeMethods.Callback(this.BackendEventMouseMove);
                            NativeMethods.idlUIRegisterCallbackMouseMove(ObjectId, moveCallback);
                        }

                        mouseMove += value;
                    }

                    remove
                    {
                        if (mouseMove != null && mouseMove - value == null)
                        {
                            // if the last subscriber is gone, unregister the event 
                            // with the backend
                            NativeMethods.idlUIUnregisterCallbackMouseMove(ObjectId, moveCallback);
                            moveCallback = null;
                        }

                        mouseMove -= value;
                    }
                }

                #endregion
                /// <summary>
                /// Cached geometry and layer. The getters return these fields and never query the
                /// native object, so they show the values last set, or the size that Line and Text
                /// read back after creation.
                /// </summary>
                private Point point;
                private Size size;
                private Int32 layer;
                /// <summary>
                /// Managed subscriber lists behind the three mouse events. Null means no
                /// subscribers.
                /// </summary>
                MouseEventHandler mouseUp;
                MouseEventHandler mouseDown;
                MouseEventHandler mouseMove;

                /// <summary>
                /// Delegate instances handed to the native registration calls. Each is set when the
                /// first subscriber arrives and cleared on unregistration or in Cleanup.
                /// </summary>
                NativeMethods.Callback upCallback;
                NativeMethods.Callback downCallback;
                NativeMethods.Callback moveCallback;

                internal Canvas canvas;  // the Canvas that this Canvas.Base is assigned to (at most one)
                /// <summary>
                /// Zero until a derived constructor assigns it, and zero again after Remove.
                /// </summary>
                internal Int32 ObjectId; // the ID of the corresponding object in iDLUI

                #region BackendEventHandler

				
                /// <summary>
                /// Called by the native side for mouse-up on this object. Only ev is used, to read
                /// the coordinates, and an event where either coordinate is -1 is dropped. Any
                /// exception from reading the event or from a subscriber is caught and discarded,
                /// so it never reaches the native caller. If one subscriber throws, the later
                /// subscribers in the list are skipped for that event.
                /// </summary>
                internal void BackendEventMouseUp(IntPtr data, IntPtr evas, IntPtr evasObject, IntPtr ev)
                {
                    try
                    {
                        if (mouseUp != null)
                        {
                            MouseEventArgs eventargs = new MouseEventArgs();
                            eventargs.X = NativeMethods.idlUIEventGetXCoord(ev);
                            eventargs.Y = NativeMethods.idlUIEventGetYCoord(ev);

                            if (eventargs.X != -1 && eventargs.Y != -1)
                            {
                                mouseUp(this, eventargs);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                /// <summary>
                /// Works like BackendEventMouseUp for mouse-down: a coordinate of -1 suppresses the
                /// event, and exceptions are swallowed.
                /// </summary>
                internal void BackendEventMouseDown(IntPtr data, IntPtr evas, IntPtr evasObject, IntPtr ev)
                {
                    try
                    {
                        if (mouseDown != null)
                        {
                            MouseEventArgs eventargs = new MouseEventArgs();
                            eventargs.X = NativeMethods.idlUIEventGetXCoord(ev);
                            eventargs.Y = NativeMethods.idlUIEventGetYCoord(ev);

                            if (eventargs.X != -1 && eventargs.Y != -1)
                            {
                                mouseDown(this, eventargs);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                /// <summary>
                /// Works like BackendEventMouseUp for mouse-move, with the same -1 filter and the
                /// same exception handling.
                /// </summary>
                internal void BackendEventMouseMove(IntPtr data, IntPtr evas, IntPtr evasObject, IntPtr ev)
                {
                    try
                    {
                        if (mouseMove != null)
                        {
                            MouseEventArgs eventargs = new MouseEventArgs();
                            eventargs.X = NativeMethods.idlUIEventGetXCoord(ev);
                            eventargs.Y = NativeMethods.idlUIEventGetYCoord(ev);

                            if (eventargs.X != -1 && eventargs.Y != -1)
                            {
                                mouseMove(this, eventargs);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                #endregion

                public Point Point
                {
                    get
                    {
                        return point;
                    }

                    // Sends the new position together with the cached size, and the Size setter
                    // does the reverse, so changing one keeps the other as it was last set. The
                    // canvas refresh is skipped while the object is not attached.
                    set
                    {
                        point = value;
                        NativeMethods.idlUIUpdateGeometry(ObjectId, point.X, point.Y, size.Width, size.Height);
                        if (canvas != null)
                        {
                            canvas.Refresh();
                        }
                    }
                }

                public Size Size
                {
                    get
                    {
                        return size;
                    }

                    set
                    {
                        size = value;
                        NativeMethods.idlUIUpdateGeometry(ObjectId, Point.X, Point.Y, size.Width, size.Height);
                        if (canvas != null)
                        {
                            canvas.Refresh();
                        }
                    }
                }

                public Int32 Layer
                {
                    get
                    {
                        return layer;
                    }

                    // The layer value goes to idlUIUpdateLayer unchecked. The canvas background
                    // uses Int16.MinValue, and Image and Text start at 0.
                    set
                    {
                        layer = value;
                        NativeMethods.idlUIUpdateLayer(ObjectId, layer);

                        if (canvas != null)
                        {
                            canvas.Refresh();
                        }
                    }
                }
            }

            #region Canvas Objects

            /// <summary>
            /// This class can render an image file on the printer display. 
            /// The image must be a 24-bit or 8-bit Microsoft Windows® or OS/2® 
            /// bitmap stored in a .bmp file or a JPEG or PNG file. 
            /// For best compatibility, use a 24-bit .bmp image file.
            /// </summary>
            public class Image : Base
            {
                /// <summary>
                /// Without a file name or size, the image is created with an empty file name and
                /// both dimensions set to -1. Setting FileName later passes the new name to
                /// idlUIUpdateImageProperties.
                /// </summary>
                public Image()
                {
                    Point = new Point(0, 0);
                    // unspecifiedCoordinate (-1) is passed for width and height. Unlike Text,
                    // Image does not read the resulting size back, so Size stays (-1, -1) after
                    // construction.
                    Size = new Size(unspecifiedCoordinate, unspecifiedCoordinate);
                    Layer = 0;
                    fileName = String.Empty;
                    ObjectId = NativeMethods.idlUICreateImageObject(Point.X, Point.Y, Size.Width,
                        Size.Height, Layer, fileName);
                }

                public Image(Int32 x, Int32 y, String fileName)
                {
                    Point = new Point(x, y);
                    Size = new Size(unspecifiedCoordinate, unspecifiedCoordinate);
                    Layer = 0;
                    this.fileName = fileName;
                    ObjectId = NativeMethods.idlUICreateImageObject(Point.X, Point.Y, Size.Width,
                        Size.Height, Layer, this.fileName);
                }

                /// <summary>
                /// Passes the requested width and height to the native create call instead of -1,
                /// and they stay as the cached Size.
                /// </summary>
                public Image(Int32 x, Int32 y, String fileName, Int32 xSize, Int32 ySize)
                {
                    Point = new Point(x, y);
                    Size = new Size(xSize, ySize);
                    Layer = 0;
                    this.fileName = fileName;
                    ObjectId = NativeMethods.idlUICreateImageObject(Point.X, Point.Y, Size.Width, 
                        Size.Height, Layer, this.fileName);
                }

                private const Int32 unspecifiedCoordinate = -1;
                private bool disposed = false;
                private String fileName = string.Empty;

                public String FileName
                {
                    get
                    {
                        return fileName;
                    }

                    // Unlike Point and Layer, this setter does not ask the canvas to refresh.
                    set
                    {
                        fileName = value;
                        NativeMethods.idlUIUpdateImageProperties(ObjectId, fileName);
                    }
                }

                /// <summary>
                /// Base.Dispose does all the native work; this override only keeps a flag for this
                /// class.
                /// </summary>
                protected override void Dispose(Boolean disposing)
                {
                    base.Dispose(disposing);

                    if (!disposed)
                    {
                        if (disposing)
                        {
                        }
                    }

                    disposed = true;
                }
            }

            /// <summary>
            /// This class shows a line on the printer display.
            /// </summary>
            public class Line : Base
            {
                /// <summary>
                /// Creates nothing on the native side: ObjectId stays 0 and no geometry is set.
                /// </summary>
                public Line()
                {
                }

                public Line(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
                {
                    Point = new Point(x1, y1);
                    this.endPoint = new Point(x2, y2);
                    // White is the default line colour when none is given.
                    color = new Color(0xFF, 0xFF, 0xFF);
                    ObjectId = NativeMethods.idlUICreateLineObject(Point.X, Point.Y, endPoint.X, endPoint.Y, color.RGBA);
                    // After creation the native object's width and height are read back and stored
                    // through the Size setter. That setter also sends them to idlUIUpdateGeometry
                    // and refreshes an attached canvas.
                    Size s = Size;
                    s.Width = NativeMethods.idlUIGetObjectWidth(ObjectId);
                    s.Height = NativeMethods.idlUIGetObjectHeight(ObjectId);
                    Size = s;
                }

                public Line(Int32 x1, Int32 y1, Int32 x2, Int32 y2, Color color)
                {

                    Point = new Point(x1, y1);
                    this.endPoint = new Point(x2, y2);
                    // Only the RGBA value is copied from the argument into the field.
                    this.color.RGBA = color.RGBA;
                    ObjectId = NativeMethods.idlUICreateLineObject(Point.X, Point.Y, endPoint.X, endPoint.Y, this.color.RGBA);
                    Size s = Size;
                    s.Width = NativeMethods.idlUIGetObjectWidth(ObjectId);
                    s.Height = NativeMethods.idlUIGetObjectHeight(ObjectId);
                    Size = s;
                }

                private Point endPoint;
                private bool disposed = false;
                Color color;

                public Point EndPoint
                {
                    get
                    {
                        return endPoint;
                    }

                    // Resends both endpoints and the colour through UpdateLineProperties, but does
                    // not refresh the canvas or update Size.
                    set
                    {
                        endPoint = value;
                        UpdateLineProperties();
                    }
                }

                public Color Color
                {
                    get
                    {
                        return color;
                    }

                    // Only the colour is sent. Unlike Rectangle.Color, no canvas refresh follows.
                    set
                    {
                        color = value;
                        NativeMethods.idlUIUpdateColor(ObjectId, color.RGBA);
                    }
                }

                protected override void Dispose(Boolean disposing)
                {
                    base.Dispose(disposing);

                    if (!disposed)
                    {
                        if (disposing)
                        {
                        }
                    }

                    disposed = true;
                }

                /// <summary>
                /// Point, the start of the line, comes from Base. Setting Point on a Line goes
                /// through Base's idlUIUpdateGeometry call and not through this method, which sends
                /// both endpoints and the colour together.
                /// </summary>
                private void UpdateLineProperties()
                {
                    NativeMethods.idlUIUpdateLinePropertiesObject(ObjectId, Point.X, Point.Y, endPoint.X, endPoint.Y, color.RGBA);
                }
            }

            /// <summary>
            /// This class renders a rectangle on the printer display.
            /// </summary>
            public class Rectangle : Base
            {
                /// <summary>
                /// xsize and ysize are a width and a height, not a second corner; Rectangle(0, 0,
                /// width, height) covers the whole canvas, as the background does. The default
                /// colour has all RGBA bits set.
                /// </summary>
                public Rectangle(Int32 x1, Int32 y1, Int32 xsize, Int32 ysize)
                {
                    Point = new Point(x1, y1);
                    Size = new Size(xsize, ysize);
                    color.RGBA = 0xFFFFFFFF;
                    ObjectId = NativeMethods.idlUICreateRectangleObject(Point.X, Point.Y, Size.Width, Size.Height, color.RGBA);
                }

                public Rectangle(Int32 x1, Int32 y1, Int32 xsize, Int32 ysize, Color color)
                {
                    Point = new Point(x1, y1);
                    Size = new Size(xsize, ysize);
                    this.color.RGBA = color.RGBA;
                    ObjectId = NativeMethods.idlUICreateRectangleObject(Point.X, Point.Y, Size.Width, Size.Height, this.color.RGBA);
                }

                private bool disposed = false;
                Color color;

                public Color Color
                {
                    get
                    {
                        return color;
                    }

                    // Sends only the colour, then refreshes an attached canvas.
                    set
                    {
                        color = value;
                        NativeMethods.idlUIUpdateColor(ObjectId, color.RGBA);

                        if (canvas != null)
                        {
                            canvas.Refresh();
                        }
                    }
                }

                protected override void Dispose(Boolean disposing)
                {
                    base.Dispose(disposing);

                    if (!disposed)
                    {
                        if (disposing)
                        {
                        }
                    }

                    disposed = true;
                }
            }


            /// <summary>
            /// This class renders text on the printer display.
            /// </summary>
            public class Text : Base
            {
                /// <summary>
                /// The text object is created with width and height -1, and then the size the
                /// native side reports for the rendered text is read back into Size. The font name
                /// and height come from the field initializers, which run before this constructor
                /// body.
                /// </summary>
                public Text(Int32 x, Int32 y, String data)
                {
                    Point = new Point(x, y);
                    this.data = data;
                    Size = new Size(unspecifiedCoordinate, unspecifiedCoordinate);
                    Layer = 0;
                    color.RGBA = 0xFFFFFFFF;
                    ObjectId = NativeMethods.idlUICreateTextObject(Point.X, Point.Y, Size.Width, Size.Height, Layer,
                        this.data, fontName, height, color.RGBA);
                    Size = new Size(NativeMethods.idlUIGetObjectWidth(ObjectId), NativeMethods.idlUIGetObjectHeight(ObjectId));
                }

                /// <summary>
                /// Same sequence as the other constructor, but with the caller's font name, height
                /// and colour stored before the native create call.
                /// </summary>
                public Text(Int32 x, Int32 y, String data, String fontName, Int32 height, Color color)
                {
                    Point = new Point(x, y);
                    this.data = data;
                    this.fontName = fontName;
                    this.height = height;
                    this.color.RGBA = color.RGBA;
                    Size = new Size(unspecifiedCoordinate, unspecifiedCoordinate);
                    Layer = 0;
                    ObjectId = NativeMethods.idlUICreateTextObject(Point.X, Point.Y, Size.Width, Size.Height, Layer, 
                        this.data, this.fontName, this.height, this.color.RGBA);
                    Size = new Size(NativeMethods.idlUIGetObjectWidth(ObjectId), NativeMethods.idlUIGetObjectHeight(ObjectId));
                }
                private const Int32 unspecifiedCoordinate = -1;
                private bool disposed = false;
                Color color;
                private String fontName = "Univers";
                private String data = String.Empty;
                /// <summary>
                /// This value is passed after fontName to the native text calls. It is separate
                /// from Size.Height, which is read back from the rendered object.
                /// </summary>
                private Int32 height = 26;

                public String FontName
                {
                    get
                    {
                        return fontName;
                    }

                    set
                    {
                        fontName = value;
                        UpdateTextProperties();
                    }
                }

                public Color Color
                {
                    get
                    {
                        return color;
                    }

                    set
                    {
                        color = value;
                        UpdateTextProperties();
                    }
                }

                public String Data
                {
                    get
                    {
                        return data;
                    }

                    set
                    {
                        data = value;
                        UpdateTextProperties();
                    }
                }

                public Int32 Height
                {
                    get
                    {
                        return height;
                    }

                    set
                    {
                        height = value;
                        UpdateTextProperties();
                    }
                }

                protected override void Dispose(Boolean disposing)
                {
                    base.Dispose(disposing);

                    if (!disposed)
                    {
                        if (disposing)
                        {
                        }
                    }

                    disposed = true;
                }

                /// <summary>
                /// Every Text setter ends here. All four text properties are resent together, the
                /// native size is read back so that Size matches the new rendering, and the canvas
                /// is refreshed. The Size setter already refreshes an attached canvas, so an
                /// attached object gets two refresh calls per change.
                /// </summary>
                private void UpdateTextProperties()
                {
                    NativeMethods.idlUIUpdateTextProperties(ObjectId, data, fontName, height, color.RGBA);
                    Size = new Size(NativeMethods.idlUIGetObjectWidth(ObjectId), NativeMethods.idlUIGetObjectHeight(ObjectId));

                    if (canvas != null)
                    {
                        canvas.Refresh();
                    }
                }
            }
            #endregion

            #region Timer

            /// <summary>
            /// A native timer exists only while Enabled is true, Interval is above zero and at
            /// least one Tick handler is subscribed. Every change to these three goes through
            /// UninstallTimer followed by InstallTimer, so each instance holds at most one native
            /// timer registration at a time.
            /// </summary>
            public class Timer : IDisposable
            {
                /// <summary>
                /// Calls idlInitUICanvas, which Dispose pairs with idlCleanupUICanvas; these are
                /// the same calls Canvas uses.
                /// </summary>
                public Timer()
                {
                    NativeMethods.CommonInit();

                    int returnCode = NativeMethods.idlInitUICanvas();
                    NativeMethods.HandleError(returnCode);
                }

                #region Destructor

                private bool disposed = false;

                ~Timer()
                {
                    Dispose(false);
                }

                public void Dispose()
                {
                    Dispose(true);
                    //Suppress the call to the destructor, since that is potentially expensive
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// The native canvas cleanup runs before the timer is unregistered. UninstallTimer
                /// does nothing when timerId is already 0.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!disposed)
                    {
                        if (disposing)
                        {
                        }

                        int returnCode = NativeMethods.idlCleanupUICanvas();
                        NativeMethods.HandleError(returnCode);

                        UninstallTimer();
                    }

                    disposed = true;
                }

                #endregion

                #region Interface Methods
                /// <summary>
                /// Calling Start on a running timer restarts it: the old native registration is
                /// removed and a new one is made with the current interval.
                /// </summary>
                public void Start()
                {
                    UninstallTimer();
                    enabled = true;
                    InstallTimer();
                }

                /// <summary>
                /// Removes the native timer; the InstallTimer call that follows finds enabled false
                /// and registers nothing.
                /// </summary>
                public void Stop()
                {
                    UninstallTimer();
                    enabled = false;
                    InstallTimer();
                }
                #endregion

                #region Event Handling

                /// <summary>
                /// Managed Tick subscribers, invoked by BackendTimerEvent with fresh TimerEventArgs
                /// on each tick.
                /// </summary>
                TimerEventHandler tick;

                /// <summary>
                /// Adding the first handler while Enabled is true and Interval is above zero starts
                /// the native timer, and removing the last one stops it, because InstallTimer
                /// checks tick for null. Adding or removing any handler while the timer runs
                /// replaces the native registration with a new one.
                /// </summary>
                public event TimerEventHandler Tick
                {
                    add
                    {
                        UninstallTimer();
                        tick += value;
                        InstallTimer();
                    }

                    remove
                    {
                        UninstallTimer();
                        tick -= value;
                        InstallTimer();
                    }
                }
                #endregion

                #region Backend Event Handling

                // different from other callbacks, this handles data
                internal int BackendTimerEvent(IntPtr arg)
                {
                    // The arg parameter is not used. Exceptions from handlers are swallowed, so
                    // the return value below is still delivered to the native side.
                    try
                    {
                        if (tick != null)
                        {
                            TimerEventArgs eventargs = new TimerEventArgs();
                            tick(this, eventargs);
                        }
                    }
                    catch
                    {
                    }

                    return 1; // repeat timer event until timer isn't deleted using UninstallTimer()
                }
                #endregion

                #region Properties

                /// <summary>
                /// Defaults to 1000. Zero or negative values are stored, but they keep InstallTimer
                /// from registering anything.
                /// </summary>
                private int interval = 1000;
                public int Interval
                {
                    get
                    {
                        return interval;
                    }

                    set
                    {
                        UninstallTimer();
                        interval = value;
                        InstallTimer();
                    }
                }

                private bool enabled = false;
                public bool Enabled
                {
                    get
                    {
                        return enabled;
                    }

                    set
                    {
                        UninstallTimer();
                        enabled = value;
                        InstallTimer();
                    }
                }

                /// <summary>
                /// Zero means no native timer is registered; UninstallTimer relies on this to skip
                /// the unregister call.
                /// </summary>
                private Int32 timerId;
                /// <summary>
                /// Holds the delegate for as long as the registration lasts, so the delegate handed
                /// to the native side stays reachable from this object.
                /// </summary>
                NativeMethods.TimerCallback timerCallback;

                void UninstallTimer()
                {
                    if (timerId != 0)
                    {
                        NativeMethods.idlUIUnregisterCallbackTimer(timerId);
                        timerCallback = null;
                        timerId = 0;
                    }
                }

                /// <summary>
                /// For example, with interval 500, enabled true and one Tick handler, a new
                /// TimerCallback is registered and its id is kept. With no handler, with interval
                /// 0, or with enabled false, timerId stays 0.
                /// </summary>
                void InstallTimer()
                {
                    if (tick != null && interval > 0 && enabled)
                    {
                        timerCallback = new NativeMethods.TimerCallback(BackendTimerEvent);
                        timerId = NativeMethods.idlUIRegisterCallbackTimer(interval, timerCallback);
                    }
                }


                #endregion
            }
            #endregion
        }
        #endregion

        #region Keypad

        /// <summary>
        /// This class provides an interface on the printers visible user interface keypad area, 
        /// at the bottom of the 240x320 LCD touchscreen.
        /// Each instance of this class manages one window, and the keys. 
        /// When the destructor is called, the keypad area is cleared and therefore no longer visible.
        /// </summary>
        public class Keypad : IDisposable
        {
            /// <summary>
            /// Initializes the keypad part of the native library. The key callback is registered
            /// only once a KeyDown or KeyUp handler is added.
            /// </summary>
            public Keypad()
            {
                NativeMethods.CommonInit();

                int returnCode = NativeMethods.idlInitUIKeypad();
                NativeMethods.HandleError(returnCode);
            }

            #region Destructor

            private bool disposed = false;

            ~Keypad()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                //Suppress the call to the destructor, since that is potentially expensive
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The button callback is unregistered here whether or not one was registered. The
            /// cleanup return code reaches HandleError only after that step, so the unregister runs
            /// whatever the cleanup returned.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                    }

                    int returnCode = NativeMethods.idlCleanupUIKeypad();
                    NativeMethods.idlUIUnregisterCallbackButton();
                    buttonCallback = null;
                    NativeMethods.HandleError(returnCode);
                }

                disposed = true;
            }
            #endregion

            #region Event Handling

            /// <summary>
            /// Provides data for the KeyDown/KeyUp event of a Keypad.
            /// </summary>
            public class KeyEventArgs : EventArgs
            {
                public KeyEventArgs()
                {
                }

                public Char KeyChar
                {
                    get;
                    set;
                }
            }

            /// <summary>
            /// Represents the method that will handle the KeyDown/KeyUp event of a Keypad.
            /// </summary>
            public delegate void KeyEventHandler(Object sender, KeyEventArgs e);

            /// <summary>
            /// Separate lists for key-down and key-up. Both share one native button callback, which
            /// stays registered while either list is non-empty.
            /// </summary>
            KeyEventHandler eventHandlerUp;
            KeyEventHandler eventHandlerDown;

            public event KeyEventHandler KeyDown
            {
                add
                {
                    // The handler is added before the registration check, so the first subscriber
                    // triggers registration. If KeyUp already registered the callback,
                    // buttonCallback is non-null and nothing new is registered.
                    eventHandlerDown += value;

                    if (buttonCallback == null && eventHandlerDown != null)
                    {
                        buttonCallback = new NativeMethods.ButtonCallback(this.BackendEvent);
                        NativeMethods.idlUIRegisterCallbackButton(buttonCallback);
                    }
                }

                remove
                {
                    // Unregisters only when both lists are empty, because the single callback also
                    // serves KeyUp.
                    eventHandlerDown -= value;

                    if (buttonCallback != null && eventHandlerDown == null && eventHandlerUp == null)
                    {
                        NativeMethods.idlUIUnregisterCallbackButton();
                        buttonCallback = null;
                    }
                }
            }

            public event KeyEventHandler KeyUp
            {
                add
                {
                    // Mirrors KeyDown using eventHandlerUp. Removing every KeyUp handler keeps the
                    // shared callback registered while KeyDown handlers remain.
                    eventHandlerUp += value;

                    if (buttonCallback == null && eventHandlerUp != null)
                    {
                        buttonCallback = new NativeMethods.ButtonCallback(this.BackendEvent);
                        NativeMethods.idlUIRegisterCallbackButton(buttonCallback);
                    }
                }

                remove
                {
                    eventHandlerUp -= value;

                    if (buttonCallback != null && eventHandlerDown == null && eventHandlerUp == null)
                    {
                        NativeMethods.idlUIUnregisterCallbackButton();
                        buttonCallback = null;
                    }
                }
            }


            /// <summary>
            /// A single KeyEventArgs instance is reused for every key event, so a handler that
            /// keeps a reference to the args sees KeyChar change on the next key.
            /// </summary>
            KeyEventArgs eventArgs = new KeyEventArgs();
            NativeMethods.ButtonCallback buttonCallback;

            /// <summary>
            /// Values of 128 and above mean key-down, with 128 subtracted to get the character, and
            /// lower values mean key-up. For example, 193 raises KeyDown with KeyChar 65 ('A'),
            /// while 65 raises KeyUp with 'A'. If the list for that direction is null, the delegate
            /// call throws inside the try and the empty catch discards it. An overflow from
            /// Convert.ToChar is discarded the same way.
            /// </summary>
            internal void BackendEvent(int keycode)
            {
                try
                {
                    if (keycode >= 128)
                    {
                        eventArgs.KeyChar = Convert.ToChar(keycode - 128);
                        eventHandlerDown(this, eventArgs);
                    }
                    else
                    {
                        eventArgs.KeyChar = Convert.ToChar(keycode);
                        eventHandlerUp(this, eventArgs);
                    }
                }
                catch
                {
                }
            }
            #endregion
        }
        #endregion

        #region LED

        /// <summary>
        /// This class provides an interface to the LED's on the front of the printer.
        /// To create an instance of this class, you must provide the Id 
        /// of the LED to address into the constructor.
        /// </summary>

        public class LED : IDisposable
        {
            // Constructor
            public LED(LEDId ledId)
            {
                // The id is stored before the native init, so State and Dispose address this LED
                // by it.
                this.ledId = ledId;

                NativeMethods.CommonInit();

                int returnCode = NativeMethods.idlInitUILED((int)ledId);
                NativeMethods.HandleError(returnCode);
            }

            // This member variable holds the cached state of the LED
            private LEDState state;

            public LEDState State
            {
                // Every read goes to idlUIGetLED and overwrites the cached field, so the field
                // only records the last value read or written. The native integer is cast to
                // LEDState without a range check, so a value outside 0 to 2 gives an unnamed
                // LEDState.
                get
                {
                    state = (LEDState)NativeMethods.idlUIGetLED((int)ledId);
                    return state;
                }
                // Sends the enum's integer value (Off 0, On 1, Blinking 2) for the stored LED id.
                set
                {
                    state = value;
                    NativeMethods.idlUISetLED((int)ledId, (int)state);
                }
            }

            #region Destructor

            // This member variable holds the Id of the LED this instance controls
            private LEDId ledId;
            private bool disposed = false;

            ~LED()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                //Suppress the call to the destructor, since that is potentially expensive
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Cleans up only this LED's native part, using the stored id, and passes the return
            /// code to HandleError.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                    }

                    int returnCode = NativeMethods.idlCleanupUILED((int)ledId);
                    NativeMethods.HandleError(returnCode);
                }

                disposed = true;
            }
            #endregion
        }
    #endregion
    }
    /// <summary>
    /// Possible states in the printer etc.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// The members are numbered -1 and then 0 to 80 without gaps, so any integer in that range
        /// converts to a named member by a plain cast.
        /// </summary>
        GeneralError = -1, // out-of-spec error
        NoError = 0,
        OutOfMedia = 1,
        OutOfRibbon = 2,
        NextLabelNotFound = 3,
        Printing = 4,
        PrintJobComplete = 5,
        LabelNotTaken = 6, // previous label not taken
        RibbonFitted = 7,
        TestfeedNotDone = 8,
        RecoveryMode = 9,
        CalibrationMode = 10,
        MediaLow = 11,
        RibbonLow = 12,
        PauseMode = 13,
        MenuMode = 14,
        PressFeed = 15,
        ApplicationBreak = 16,
        PressAnyKey = 17,
        ApplicationLoadError = 18,
        RtWOffByApplication = 19,
        RtWBlinkByApplication = 20,
        IPNotAcquired = 21,
        NetworkLinkError = 22,
        Upgrading = 23,
        UserOdometer = 24,
        PrintheadOdometer = 25,
        PrinterOdometer = 26,
        ReplacePrinthead = 27,
        CleanPrinthead = 28,
        FaultyDot = 29, // faulty dot(s) found during test
        Rebooting = 30,
        Shutdown = 31,
        Started = 32,
        AuthenticationFailed = 33,
        Authenticating = 34,
        WifiAuthenticationTimeout = 35,
        WifiScanning = 36,
        WifiAssociating = 37,
        WifiDisconnected = 38,
        WifiConnected = 39,
        BluetoothPairingFailed = 40,
        BluetoothPairing = 41,
        NoRFIDSupport = 42,
        NoRFIDTagFound = 43,
        PrintheadLifted = 44,
        NoPrinthead = 45,
        PrintheadTooHot = 46,
        MotorTooHot = 47,
        TestfeedFailed = 48,
        PSUTooHot = 49,
        MassStorageConnected = 50,
        MassStorageDisconnected = 51,
        USBDeviceConnected = 52,
        USBDeviceDisconnected = 53,
        USBHostConnected = 54,
        USBHostDisconnected = 55,
        BluetoothDeviceConnected = 56,
        BluetoothDeviceDisconnected = 57,
        SerialHardwareConnected = 58,
        SerialHardwareDisconnected = 59,
        ParallelHardwareConnected = 60,
        ParallelHardwareDisconnected = 61,
        ApplicatorError1 = 62,
        ApplicatorError2 = 63,
        ApplicatorError3 = 64,
        ApplicatorExtError = 65,
        BatteryDepleted = 66,
        BatteryChargingError = 67,
        BatteryLow = 68,
        CutterNotResponding = 69,
        CutterJammed = 70,
        ErrorUpgrading = 71,
        Progress = 72,
        WifiIPNotAcquired = 73,
        CutterNotFound = 74,
        CutterOpen = 75,
        SleepMode = 76,
        DuplicateIPAddress = 77,
        WifiDuplicateIPAddress = 78,
        SystemApplicationError = 79,
        MemoryFull = 80
    }

    /// <summary>
    /// This enum contains the values which can be used as thermal detection mode parameter in idlPrinterSetLabelThermo and idlPrinterSetLabelThermoEx.    
    /// </summary>
    public enum DetectionMode
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named mode.
        /// </summary>
        MediaWithGaps = 1,   // Label sensor is used to detect leading edge of label.
        BlackMark = 2,   // Label sensor is used to detect a black mark.
        FixedLengthStrip = 3,   // Label sensor is used to detect the leading edge of a strip label.
        VariableLengthStrip = 4    // Label sensor is used to detect an optical pattern outside the label.    
    }

    /// <summary>
    /// Possible values to send to the character encoding parameter of idlPrinterSetup.    
    /// </summary>
    public enum CharacterEncoding
    {
        /// <summary>
        /// The values are not declared in numeric order; for example, Portuguese = 351 sits between
        /// 34 and 39. Rely on the named values rather than on declaration order.
        /// </summary>
        Roman8 = 1,
        UTF8 = 8,
        French = 33,
        Spanish = 34,
        Portuguese = 351,
        Italian = 39,
        Switzerland = 41,
        EnglishUK = 44,
        Swedish = 46,
        Norwegian = 47,
        German = 49,
        JapaneseLatin = 81,
        MSDOSLatin1 = 850,
        MSDOSGreek = 851,
        MSDOSLatin2 = 852,
        MSDOSCyrillic = 855,
        MSDOSTurkish = 857,
        CentralEurope = 1250,
        Cyrillic = 1251,
        Latin1 = 1252,
        Greek = 1253,
        Turkish = 1254,
        Hebrew = 1255,
        Baltic = 1257,
        Thai = 874,
        JapaneseShiftJIS = 932,
        SimpChineseGBK = 936,
        Korean = 949,
        TradChineseBig5 = 950,
        Arabic = 1256,
        Vietnamese = 1258,
        JohabWansung = 1361,
        SimpChinese = 54936
    }

    /// <summary>
    /// -1 stands for a missing sensor. Code that checks for a label still being present should
    /// compare with LabelPresent rather than treat every value other than 1 as present.
    /// </summary>
    public enum LabelTaken
    {
        SensorNotInstalled = -1,
        LabelPresent = 0,
        LabelTaken = 1
    }

    /// <summary>
    /// Thermal printing methods.
    /// </summary>
    public enum PrintMethod
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named method.
        /// </summary>
        DirectThermal = 1,
        ThermalTransfer = 2
    }

    /// <summary>
    /// LED passes these values to the native LED functions as int; the fourteen ids run from 0 to
    /// 13 without gaps.
    /// </summary>
    public enum LEDId
    {
        Power = 0,
        SystemHealth = 1,
        Maintenance = 2,
        DataWired = 3,
        DataWifi = 4,
        DataBluetooth = 5,
        Warning = 6,
        GeneralError = 7,
        PaperError = 8,
        RibbonError = 9,
        PrintheadLifted = 10,
        Overheat = 11,
        ConfigError = 12,
        Pause = 13
    }

    /// <summary>
    /// LED.State casts these to and from the native int in both directions.
    /// </summary>
    public enum LEDState
    {
        Off = 0,
        On = 1,
        Blinking = 2
    }

    /// <summary>
    /// This enum contains the test label types which can be used in 
    /// idlSystemPrintTestLabel and idlSystemPrintTestLabelToFile    
    /// </summary>
    public enum TestLabel
    {
        /// <summary>
        /// AllTestLabels takes 0, and the other members run from 1 to 21 without gaps.
        /// </summary>
        AllTestLabels = 0,
        PrintConfiguration = 1,
        PrintQualityChess = 2,
        PrintQualityDiamond = 3,
        PrintQualityPitch = 4,
        PrintQualityPyramid = 5,
        PrintQualityRules = 6,
        PrintQualityBarcode = 7,
        PrintQualityWrinkle = 8,
        ResidentApplications = 9,
        ResidentFonts = 10,
        ResidentBarcodes = 11,
        ResidentImages = 12,
        PrintInformation = 13,
        SystemInformation = 14,
        HardwareInstalled = 15,
        HardwareRFID = 16,
        HardwareBluetooth = 17,
        HardwareWifiSettings = 18,
        HardwareWifiSecurity = 19,
        HardwareEthernet = 20,
        HardwareSerial = 21
    }

    /// <summary>
    /// Numbering starts at 1 and Disable is 3, so 0 is not a named member.
    /// </summary>
    public enum BluetoothSecurity
    {
        Authentication = 1,
        AuthenticationEncrypt = 2,
        Disable = 3
    }
}
