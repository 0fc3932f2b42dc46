using System;
using System.Collections.Generic;

namespace ObroMex {

	/// <summary>
	/// Class for drawing objects for a layout.
	/// </summary>
	public class Drawing : IDisposable {

		/// <summary>
		/// Used to set the anchor position for the drawing object
		/// (relative to the specified x/y coordinates).
		/// </summary>
		public enum Alignment {

			/// <summary>
			/// Anchor is the left-bottom corner of the drawing object.
			/// </summary>
			LeftBottom = 1,

			/// <summary>
			/// Anchor is the center-bottom of the drawing object.
			/// </summary>
			CenterBottom = 2,

			/// <summary>
			/// Anchor is the right-bottom corner of the drawing object.
			/// </summary>
			RightBottom = 3,

			/// <summary>
			/// Anchor is the left-middle of the drawing object.
			/// </summary>
			LeftMiddle = 4,

			/// <summary>
			/// Anchor is the center-middle of the drawing object.
			/// </summary>
			CenterMiddle = 5,

			/// <summary>
			/// Anchor is the right-middle corner of the drawing object.
			/// </summary>
			RightMiddle = 6,

			/// <summary>
			/// Anchor is the left-top corner of the drawing object.
			/// </summary>
			LeftTop = 7,

			/// <summary>
			/// Anchor is the center-top corner of the drawing object.
			/// </summary>
			CenterTop = 8,

			/// <summary>
			/// Anchor is the right-top corner of the drawing object.
			/// </summary>
			RightTop = 9

		} //Alignment

		public Point Point;

		/// <summary>
		/// Enable/disable partial rendering.
		/// </summary>
		bool partialRendering = false;

		/// <summary>
		/// Enable/disable vertical axis mirroring after rendering.
		/// </summary>
		bool mirrorVerticalAxis = false;

		/// <summary>
		/// Enable/disable horizontal axis mirroring after rendering.
		/// </summary>
		bool mirrorHorizontalAxis = false;

		/// <summary>
		/// List of all objects in this drawing.
		/// </summary>
		List<Base> drawingObjects = new List<Base>();

		/// <summary>
		/// Makes sure the native cleanup runs at most once.
		/// </summary>
		bool disposed = false;

		/// <summary>
		/// Every constructor overwrites these values before idlInitDrawing, so they never size a
		/// buffer themselves.
		/// </summary>
		int width = 800;
		int height = 1200;
		int leftMargin = 24;
		/// <summary>
		/// This stays -1 until idlInitDrawing returns. If a constructor throws earlier, for example
		/// in int.Parse, the finalizer still runs and passes -1 to idlCleanupDrawing.
		/// </summary>
		int imageBufferId = -1;

		/// <summary>
		/// Creates a Drawing object with the default page size and left margin, 
		/// as currently specified in the Printing settings of the Intermec Settings utility.
		/// </summary>
		public Drawing() {

			// Width, length and margin all come from the device media settings. int.Parse throws
			// when a setting is not a plain integer, and then no buffer is created.
			Configuration config = new Configuration();

			string value = config.GetParameter("Printing,Media,Print Area,Media Width");
			width = int.Parse(value);

			value = config.GetParameter("Printing,Media,Print Area,Media Length");
			height = int.Parse(value);

			value = config.GetParameter("Printing,Media,Print Area,Media Margin (X)");
			leftMargin = int.Parse(value);

			config.Dispose();

			// Every constructor runs this common native initialization before creating the buffer.
			NativeMethods.CommonInit();
			// The returned id is the handle every later native call on this drawing uses, both
			// from Render and Export here and from each object's Render.
			imageBufferId = NativeMethods.idlInitDrawing(width, height, leftMargin);

		} //Drawing

		/// <summary>
		/// Creates a Drawing object with the specified page size and the default left margin,
		/// as currently specified in the Printing settings of the Intermec Settings utility.
		/// </summary>        
		/// <param name="width">New drawing width.</param>
		/// <param name="height">New drawing height.</param>
		public Drawing(int width, int height) {

			// Going through the properties also writes the values back to the device media
			// settings, so a later parameterless Drawing starts from this size.
			Width = width;
			Height = height;

			Configuration config = new Configuration();

			// Only the margin is read here; width and height come from the arguments.
			string value = config.GetParameter("Printing,Media,Print Area,Media Margin (X)");
			leftMargin = int.Parse(value);

			config.Dispose();

			NativeMethods.CommonInit();
			imageBufferId = NativeMethods.idlInitDrawing(this.width, this.height, leftMargin);

		} //Drawing

		/// <summary>
		/// Creates a Drawing object with the specified drawing page size and left margin.
		/// </summary>
		/// <param name="width">New drawing width.</param>
		/// <param name="height">New drawing height.</param>
		/// <param name="leftMargin">New drawing left margin.</param>
		public Drawing(int width, int height, int leftMargin) {

			// Construction through this overload writes all three values to the device media
			// settings as a side effect.
			Width = width;
			Height = height;
			LeftMargin = leftMargin;

			NativeMethods.CommonInit();
			imageBufferId = NativeMethods.idlInitDrawing(width, height, leftMargin);

		} //Drawing

		/// <summary>
		/// true: Enable partial rendering.
		/// </summary>
		/// <remarks>
		/// All drawing objects within this drawing will be checked for rendering 
		/// within the drawing dimensions set in width and height. 
		/// If a part of the drawing object is rendered outside these dimensions, 
		/// it is not rendered. If partial rendering was enabled, 
		/// it would render all objects but only up to the set width and height.</remarks>
		public bool PartialRendering {
			get {
				// This flag is combined with each object's own flag by OR in Base.Render. true
				// here clips every object, and false leaves the choice to each object.
				return partialRendering;
			}
			set {
				partialRendering = value;
			}
		} //PartialRendering

		/// <summary>
		/// true => vertical axis mirroring after rendering is enabled.
		/// </summary>
		public bool MirrorVerticalAxis {
			get {
				return mirrorVerticalAxis;
			}
			set {
				mirrorVerticalAxis = value;
			}
		} //MirrorVerticalAxis

		/// <summary>
		/// true => horizontal axis mirroring after rendering is enabled.
		/// </summary>
		public bool MirrorHorizontalAxis {
			get {
				return mirrorHorizontalAxis;
			}
			set {
				mirrorHorizontalAxis = value;
			}
		} //MirrorHorizontalAxis

		/// <summary>
		/// Gets or sets the width of the drawing.
		/// </summary>
		public int Width {
			get {
				return width;
			}
			set {
				// Each assignment is persisted to the device setting, not just kept in this
				// instance, and it becomes the default for later parameterless Drawing objects.
				width = value;
				Configuration config = new Configuration();
				config.SetParameter("Printing,Media,Print Area,Media Width", width.ToString());
				config.Dispose();
			}
		} //Width

		/// <summary>
		/// Gets or sets the height of the drawing.
		/// </summary>
		public int Height {
			get {
				return height;
			}
			set {
				// Persisted to the device media length setting on every assignment.
				height = value;
				Configuration config = new Configuration();
				config.SetParameter("Printing,Media,Print Area,Media Length", height.ToString());
				config.Dispose();
			}
		} //Height

		/// <summary>
		/// Gets or sets the left margin of the drawing.
		/// </summary>
		public int LeftMargin {
			get {
				return leftMargin;
			}
			set {
				// Persisted to the device margin setting on every assignment.
				leftMargin = value;
				Configuration config = new Configuration();
				config.SetParameter("Printing,Media,Print Area,Media Margin (X)", leftMargin.ToString());
				config.Dispose();
			}
		} //LeftMargin

		/// <summary>
		/// Gets or sets the list of drawing objects in this drawing object.
		/// </summary>        
		public List<Base> DrawingObjects {
			get {
				return drawingObjects;
			}
			set {
				// The caller's list reference is stored, not a copy, so later changes to that list
				// change what renders. Render enumerates it, so it must not be null.
				drawingObjects = value;
			}
		} //DrawingObjects

		~Drawing() {
			// The finalizer path still frees the native buffer, because that buffer is unmanaged.
			Dispose(false);
	}
	
		/// <summary>
		/// Disposes the unmanaged resources allocated for the specified object.
		/// </summary>       
		public void Dispose() {

			Dispose(true);
			// Use SupressFinalize in case a subclass of this type implements a finalizer.
			GC.SuppressFinalize(this);

		} //Dispose

		/// <summary>
		/// Dispose Drawing object.
		/// </summary>
		/// <param name="disposing">
		/// True to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing) {

			if (!disposed) {

				// Objects in drawingObjects are not disposed here; the caller stays responsible
				// for them.
				if (disposing) {
					//none
				}

				// Need to make sure that the image buffer gets cleaned up on the RPC server.
				NativeMethods.idlCleanupDrawing(imageBufferId);

			}
			// The flag is set outside the check, so repeated calls skip the native cleanup.
			disposed = true;
		} //Dispose

		/// <summary>
		/// Clears the drawing object; removes all drawing objects from the drawing.
		/// </summary>
		public void Clear() {

			//remove all objects
			while (drawingObjects.Count > 0) {
				// Only list entries are removed. The objects are not disposed, and the native
				// buffer keeps the last image until the next Render clears it.
				drawingObjects.RemoveAt(0);
			}

		} //Clear

		/// <summary>
		/// Renders the drawing and exports the raw image data of the graphical format 
		/// (BMP, PNG) to a file.
		/// </summary>
		/// <param name="filename">Name of the output file.</param>
		public void Export(string filename) {

			// Export always renders first, so the file reflects the current object list and mirror
			// flags. A failure while rendering stops the export before any file is written.
			this.Render();

			int returnValue = NativeMethods.idlExportImageBuffer(imageBufferId, filename);
			NativeMethods.HandleError(returnValue);

		} //Export

		/// <summary>
		/// Renders the drawing.
		/// </summary>
		public void Render() {

			// The buffer is cleared first, so objects removed since the last render do not remain
			// in the image.
			int returnValue = NativeMethods.idlClearDrawing(imageBufferId);
			NativeMethods.HandleError(returnValue);

			// Render every drawing object            
			foreach (Base drawingObject in drawingObjects) {
				// Objects are drawn in list order, and each one selects this drawing's buffer
				// itself. Adding or removing objects from the list during this loop makes foreach
				// throw InvalidOperationException.
				drawingObject.Render(this);
			}

			// Do vertical axis mirroring
			if (mirrorVerticalAxis) {
				// Mirroring runs after all objects are drawn, so it applies to the whole page
				// rather than to single objects. When both flags are set, vertical mirroring runs
				// first.
				int error = NativeMethods.idlMirrorImageBufferVertical(imageBufferId);
				NativeMethods.HandleError(error);
			}

			// Do horizontal axis mirroring
			if (mirrorHorizontalAxis) {
				int error = NativeMethods.idlMirrorImageBufferHorizontal(imageBufferId);
				NativeMethods.HandleError(error);
			}

			// Generate the PNG stream representation of the render buffer
			returnValue = NativeMethods.idlImageBufPngGen();
			NativeMethods.HandleError(returnValue);

		} //Render

		/// <summary>
		/// PRELIMINARY API, SUBJECT TO CHANGE
		/// 
		/// Draws the specified drawing object in the Drawing object.
		/// </summary>
		/// <param name="drawObject">Drawing object to draw.</param>
		public void AddObject(Base drawObject) {
			// There is no null or duplicate check here, unlike operator +. The same object added
			// twice is rendered twice per Render.
			drawingObjects.Add(drawObject);
		} //AddObject

		/// <summary>
		/// PRELIMINARY API, SUBJECT TO CHANGE
		/// 
		/// Removes a drawing object from the drawing. The drawing object must 
		/// have been previously added to the drawing.
		/// </summary>
		/// <param name="drawObject">Drawing object to remove.</param>
		public void RemoveObject(Base drawObject) {
			// Removes only the first occurrence. An object that is not in the list is ignored,
			// because the bool returned by List.Remove is discarded.
			drawingObjects.Remove(drawObject);
		} //RemoveObject

		/// <summary>
		/// PRELIMINARY API, SUBJECT TO CHANGE
		/// 
		/// Draws the specified drawing object in the Drawing object.
		/// </summary>        
		/// <param name="drawing">Drawing object.</param>
		/// <param name="drawObject">Drawing object to draw.</param>
		public static Drawing operator +(Drawing drawing, Base drawObject) {

			if (drawing == null) {
				throw new ArgumentNullException("drawing");
			}

			if (drawObject == null) {
				throw new ArgumentNullException("drawObject");
			}

			drawing.AddObject(drawObject);
			// The same instance is returned, so d += obj changes d itself rather than a copy.
			return drawing;
		} //Operator +

		/// <summary>
		/// PRELIMINARY API, SUBJECT TO CHANGE
		/// 
		/// Removes a drawing object from the drawing. The drawing object must have been
		/// previously added to the drawing.
		/// </summary>
		/// <param name="drawing">Drawing object to remove.</param>
		/// <param name="drawObject">Drawing object to remove.</param>
		public static Drawing operator -(Drawing drawing, Base drawObject) {

			if (drawing == null) {
				throw new ArgumentNullException("drawing");
			}

			if (drawObject == null) {
				throw new ArgumentNullException("drawObject");
			}

			// The same instance is returned, so d -= obj changes d itself.
			drawing.RemoveObject(drawObject);
			return drawing;
		} //Operator -

		#region Drawing Objects

		/// <summary>
		/// Represents a barcode drawing object in the drawing.
		/// </summary>
		public class Barcode : Base {

			/// <summary>
			/// Barcode text properties.
			/// </summary>
			public BarText Text;

			/// <summary>
			/// Barcode advanced properties.
			/// </summary>
			public BarAdvanced Advanced;

			// Field to hold ASCII encoded data.
			byte[] byteData;
			/// <summary>
			/// Both adjustments are 0 unless set, and they are always sent in Draw.
			/// </summary>
			int faultyDotAdjustLeft;
			int faultyDotAdjustRight;

			string type = string.Empty;
			string data = string.Empty;

			/// <summary>
			/// The defaults are height 100, narrow bar 1, wide bar 3 and enlargement 2.
			/// </summary>
			int height = 100;
			int barWidthNarrow = 1;
			int barWidthWide = 3;
			int widthEnlargement = 2;

			bool disposed = false;

			/// <summary>
			/// Barcode object constructor.
			/// </summary>
			public Barcode() {

				// The parameterless constructor and the (x, y, type) constructor leave byteData
				// null. Data or ByteData must be set before rendering, because Draw reads
				// byteData.Length.
				Text = new BarText();
				Advanced = new BarAdvanced();


			}

			/// <summary>
			/// Barcode object constructor.
			/// </summary>        
			/// <param name="x">X position.</param>
			/// <param name="y">Y position.</param>
			/// <param name="type">Barcode type.</param>
			public Barcode(int x, int y, string type) {

				Point.X = x;
				Point.Y = y;
				this.type = type;

				Text = new BarText();
				Advanced = new BarAdvanced();
			}

			/// <summary>
			/// Barcode object constructor.
			/// </summary>        
			/// <param name="x">X position.</param>        
			/// <param name="y">Y position.</param>
			/// <param name="type">Barcode type.</param>
			/// <param name="data">Barcode data.</param>
			public Barcode(int x, int y, string type, string data) {

				Point.X = x;
				Point.Y = y;
				this.type = type;
				this.data = data;
				// Fields are assigned directly because the Data setter dereferences Text, which is
				// only created after this. The text encoding stays at the BarText default in this
				// path.
				byteData = System.Text.Encoding.UTF8.GetBytes(data);

				Text = new BarText();
				Advanced = new BarAdvanced();
			}

			/// <summary>
			/// Gets or sets the barcode type. See Barcode Setup Constant Reference
			/// for values.
			/// </summary>
			public string Type {
				get {
					return type;
				}
				set {
					type = value;
				}
			} //Type

			/// <summary>
			/// Gets or sets the barcode data as string. If data is invalid based on the 
			/// barcode type, an invalid parameter exception will be raised.
			/// </summary>
			public string Data {
				get {
					return data;
				}
				set {
					data = value;
					// GetBytes throws ArgumentNullException for a null value. The byte count can
					// exceed the character count, for example "é" becomes 2 bytes.
					byteData = System.Text.Encoding.UTF8.GetBytes(data);

					//set text encoding to remain compliant with the current functionality
					Text.CharacterEncoding = CharacterEncoding.UTF8;
				}
			} //Data

			/// <summary>
			/// Gets or sets the barcode data as ASCII bytes. If data is invalid based on the 
			/// barcode type, an invalid parameter exception will be raised.
			/// </summary>
			public byte[] ByteData {
				get {
					return byteData;
				}
				set {
					byteData = value;
					// Only the string copy is cleared, so Data and ToString return empty
					// afterwards. Text.CharacterEncoding is left as it was, and the bytes are sent
					// exactly as given.
					data = string.Empty;
				}
			} //ByteData

			/// <summary>
			/// Gets or sets the barcode height.
			/// </summary>
			public int Height {
				get {
					return height;
				}
				set {
					height = value;
				}
			} //Height

			/// <summary>
			/// Gets or sets the barcode narrow bar width.
			/// </summary>
			public int BarWidthNarrow {
				get {
					return barWidthNarrow;
				}
				set {
					barWidthNarrow = value;
				}
			} //BarWidthNarrow

			/// <summary>
			/// Gets or sets the barcode wide bar width.
			/// </summary>
			public int BarWidthWide {
				get {
					return barWidthWide;
				}
				set {
					barWidthWide = value;
				}
			} //BarWidthWide

			/// <summary>
			/// Gets or sets the barcode single width multiplier.
			/// </summary>
			public int WidthEnlargement {
				get {
					return widthEnlargement;
				}
				set {
					widthEnlargement = value;
				}
			} //WidthEnlargement

			/// <summary>
			/// Gets or sets the dot position on the left side if a faulty dot exists in the 
			/// printhead. If the printer's dot position value is invalid, no value is entered
			/// at idlSetBarFaultyDotAdj and the preset value is applied based on the print 
			/// resolution.
			/// Preset value = 0
			/// Range = 0..n (dots)
			/// </summary>
			public int FaultyDotAdjustLeft {
				get {
					return faultyDotAdjustLeft;
				}
				set {
					faultyDotAdjustLeft = value;
				}
			} //FaultyDotAdjustLeft

			/// <summary>
			/// Gets or sets the dot position on the right side if a faulty dot exists in the 
			/// printhead. If the printer's dot position value is invalid, the preset value is 
			/// applied based on the print resolution.
			/// Preset value = 0
			/// Range = 0..n (dots)
			/// </summary>
			public int FaultyDotAdjustRight {
				get {
					return faultyDotAdjustRight;
				}
				set {
					faultyDotAdjustRight = value;
				}
			} //FaultyDotAdjustRight

			/// <summary>
			/// Dispose The disposed barcode object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				// The base class is disposed first. Each level keeps its own disposed flag, so a
				// repeated call is harmless at every level.
				base.Dispose(disposing);

				if (!disposed) {

					// Text and Advanced are disposed only on an explicit Dispose. On the finalizer
					// path they are left to their own finalizers.
					if (disposing) {

						if (Text != null) {
							Text.Dispose();
						}

						if (Advanced != null) {
							Advanced.Dispose();
						}
					}

				}
				disposed = true;
			} //Dispose

			/// <summary>
			/// Converts barcode data to a string. Usually converts it from a byte array
			/// (ASCII) to a UTF-8 string.
			/// </summary>
			/// <returns>The String representation of the barcode.</returns>
			public override string ToString() {
				// Returns empty after ByteData has been assigned, because that setter clears the
				// string.
				return data;
			} //ToString

			internal override void Draw() {

				// The native barcode state is reset first so that settings from a previously drawn
				// barcode do not carry into this one. Everything below is applied after this reset
				// and after the type is selected.
				int returnValue = NativeMethods.idlSetBarcodeDefault();
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSelectBarcode(type);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetBarcodeHeight(height);
				NativeMethods.HandleError(returnValue);

				// The native call takes the wide width first and the narrow width second, the
				// reverse of the property order. The defaults send (3, 1).
				returnValue = NativeMethods.idlSetBarcodeRatio(barWidthWide, barWidthNarrow);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetBarcodeWidthMag(widthEnlargement);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetBarcodeFaultyDotAdj(faultyDotAdjustLeft, faultyDotAdjustRight);
				NativeMethods.HandleError(returnValue);

				// When text is disabled, only the disable call is made, and the font and encoding
				// settings are not sent.
				if (Text.Enabled) {

					// Alignment is sent as its enum number, so the numbering of the Alignment
					// members must stay as it is.
					returnValue = NativeMethods.idlSetBarcodeFont(Text.FontName, Text.Height, Text.Slant, Text.Distance, Text.WidthMagnification, Text.HeightMagnification, Text.WidthEnlargement, (int)Text.Alignment, Text.HorizontalOffset, Text.VerticalOffset);
					NativeMethods.HandleError(returnValue);

					returnValue = NativeMethods.idlSetBarcodeEnc((int)Text.CharacterEncoding);
					NativeMethods.HandleError(returnValue);

				} else {

					returnValue = NativeMethods.idlSetBarcodeDisableText();
					NativeMethods.HandleError(returnValue);

				}

				// Advanced options are sent only after the type is selected, because the meaning
				// of each numbered option depends on the type. Slots that are null are skipped
				// entirely.
				if (Advanced.parameter1.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(1, Advanced.parameter1.Value);
					NativeMethods.HandleError(returnValue);
				}
				if (Advanced.parameter2.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(2, Advanced.parameter2.Value);
					NativeMethods.HandleError(returnValue);
				}
				if (Advanced.parameter3.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(3, Advanced.parameter3.Value);
					NativeMethods.HandleError(returnValue);
				}
				if (Advanced.parameter4.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(4, Advanced.parameter4.Value);
					NativeMethods.HandleError(returnValue);
				}
				if (Advanced.parameter5.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(5, Advanced.parameter5.Value);
					NativeMethods.HandleError(returnValue);
				}
				if (Advanced.parameter6.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(6, Advanced.parameter6.Value);
					NativeMethods.HandleError(returnValue);
				}
				if (Advanced.parameter7.HasValue) {
					returnValue = NativeMethods.idlSetBarcodeOption(7, Advanced.parameter7.Value);
					NativeMethods.HandleError(returnValue);
				}

				// The length is a byte count in the encoding of byteData, not a character count.
				returnValue = NativeMethods.idlRenderBarcode(byteData, byteData.Length);
				NativeMethods.HandleError(returnValue);

			} //Draw

			/// <summary>
			/// Settings for barcode text with the default values.
			/// </summary>
			public class BarText : IDisposable {

				/// <summary>
				/// Barcode text is off by default, and the other settings here are sent only when
				/// it is enabled.
				/// </summary>
				bool enabled = false;
				string fontName = string.Empty;
				int height = 12;
				int distance = 6;
				int widthMagnification = 1;
				int heightMagnification = 1;
				int widthEnlargement = 100;
				Alignment alignment = Alignment.LeftBottom;
				int horizontalOffset;
				int verticalOffset;
				CharacterEncoding characterEncoding = CharacterEncoding.UTF8;
				int slant = 0;

				bool disposed = false;

				/// <summary>
				/// Barcode text constructor.
				/// </summary>
				public BarText() {
				}

				/// <summary>
				/// Enable/disable rendering of the barcode text.
				/// 
				/// true: Renders the barcode text
				/// false: Does not render the barcode text
				/// </summary>
				public bool Enabled {
					get {
						return enabled;
					}
					set {
						enabled = value;
					}
				} //Enabled

				/// <summary>
				/// Gets or sets the barcode character font name. Internal font names are: 
				/// .Swiss.725.Dutch.72x96
				/// .Swiss.725CN.LaserStyle.52x100
				/// .Swiss.725.LaserStyle.80x100
				/// 
				/// These internal fonts also have CharacterEncoding set to ANSI.
				/// 
				/// It is also possible to use all other valid bitmap font names, including TrueType 
				/// fonts.  All fonts have default character encoding set to Unicode.
				/// </summary>
				public string FontName {
					get {
						return fontName;
					}
					set {
						fontName = value;
					}
				} //FontName

				/// <summary>
				/// Gets or sets the barcode character height.
				/// Preset value = 12
				/// </summary>
				public int Height {
					get {
						return height;
					}
					set {
						height = value;
					}
				} //Height

				/// <summary>
				/// Gets or sets the barcode character slant level.
				/// </summary>
				public int Slant {
					get {
						return slant;
					}
					set {
						slant = value;
					}
				} //Slant

				/// <summary>
				/// Gets or sets the distance between the barcode and the 
				/// print position of the barcode text.
				/// Preset value = 6
				/// </summary>
				public int Distance {
					get {
						return distance;
					}
					set {
						distance = value;
					}
				} //Distance

				/// <summary>
				/// Gets or sets the vertical width magnification of the barcode text.
				/// Preset value = 1
				/// </summary>
				public int WidthMagnification {
					get {
						return widthMagnification;
					}
					set {
						widthMagnification = value;
					}
				} //WidthMagnification

				/// <summary>
				/// Gets or sets the horizontal height magnification of the barcode text.
				/// Preset value = 1
				/// </summary>
				public int HeightMagnification {
					get {
						return heightMagnification;
					}
					set {
						heightMagnification = value;
					}
				} //HeightMagnification

				/// <summary>
				/// Gets or sets the single width multiplier for the barcode text.
				/// Preset value = 100
				/// </summary>
				public int WidthEnlargement {
					get {
						return widthEnlargement;
					}
					set {
						widthEnlargement = value;
					}
				} //WidthEnlargement

				/// <summary>
				/// Gets or sets the character text alignment.
				/// Preset value = LeftBottom
				/// </summary>
				public Alignment Alignment {
					get {
						return alignment;
					}
					set {
						alignment = value;
					}
				} //Alignment

				/// <summary>
				/// Gets or sets the horizontal adjustment of the barcode text print position.
				/// Preset value = 0
				/// Range = -10000..10000 (dots)
				/// </summary>
				public int HorizontalOffset {
					get {
						return horizontalOffset;
					}
					set {
						horizontalOffset = value;
					}
				} //HorizontalOffset

				/// <summary>
				/// Gets or sets the vertical adjustment of the barcode text print position.
				/// 
				/// Preset value = 0
				/// Range = -10000..10000 (dots)
				/// </summary>
				public int VerticalOffset {
					get {
						return verticalOffset;
					}
					set {
						verticalOffset = value;
					}
				} //VerticalOffset

				/// <summary>
				/// Gets or sets the character encoding for the barcode text.
				/// Preset value = Unicode
				/// </summary>
				public CharacterEncoding CharacterEncoding {
					get {
						return characterEncoding;
					}
					set {
						characterEncoding = value;
					}
				} //CharacterEncoding

				~BarText() {
					Dispose(false);
				}

				/// <summary>
				/// The method for disposing BarText object.
				/// </summary>
				public void Dispose() {

					Dispose(true);
					// Use SupressFinalize in case a subclass
					// of this type implements a finalizer.
					GC.SuppressFinalize(this);
				}

				/// <summary>
				/// Disposes the BarText object.
				/// </summary>
				/// <param name="disposing">
				/// True to release both managed and unmanaged resources; 
				/// false to release only unmanaged resources.
				/// </param>
				protected virtual void Dispose(bool disposing) {
					// This class holds nothing to release; the method only records that it was
					// disposed.
					if (!disposed) {
						if (disposing) {
							//none
						}
					}
					disposed = true;
				}
			}

			/// <summary>
			/// Advanced barcode control settings.
			/// </summary>
			public class BarAdvanced : IDisposable {

				/// <summary>
				/// These slots are what Barcode.Draw actually sends as options 1 to 7; null means
				/// the option is not sent at all. They are internal, so XmlSerializer never writes
				/// them; after deserialization they are refilled only through the public property
				/// setters below.
				/// </summary>
				internal int? parameter1 = null;
				internal int? parameter2 = null;
				internal int? parameter3 = null;
				internal int? parameter4 = null;
				internal int? parameter5 = null;
				internal int? parameter6 = null;
				internal int? parameter7 = null;


				/// <summary>
				/// Backing fields for the public getters and the XML form. Because several
				/// properties share one slot, these can disagree with parameter1 to parameter7.
				/// </summary>
				int? aspectHeightRatio = null;
				int? aspectWidthRatio = null;
				int? barcodeShape = null;
				int? barcodeSize = null;
				bool? barText2DEnable = null;
				int? barTextScaling = null;
				bool? characterExclusion = null;
				int? columns = null;
				int? columnsPerRow = null;
				int? dataStructureFormat = null;
				bool? eCISupport = null;
				int? errorCorrection = null;
				bool? flagCharacter = null;
				int? height2D = null;
				bool? keyboardEntryCheck = null;
				bool? menuSymbol = null;
				bool? reflectanceReversal = null;
				int? rows = null;
				int? securityLevel = null;
				int? segmentsPerRow = null;
				int? separatorCharacter = null;
				int? separatorRowHeight = null;
				bool? startStopCharacters = null;
				int? symbolAppend = null;
				int? selectableECI = null;
				bool? truncate = null;

				bool disposed = false;

				/// <summary>
				/// Barcode advanced constructor.
				/// </summary>
				public BarAdvanced() {
				}

				/// <summary>
				/// ADDOgrade 2D Barcodes: MaxiCode 
				/// 
				/// Gets or sets the aspect height of the barcode area. 
				/// </summary> 
				/// <remarks>
				/// Values
				/// 2: 1:3.3
				/// 3: 1:2.7
				/// 4: 1:2.3
				/// 5: 1:1.9
				/// 6: 1:1.6
				/// 7: 1:1.4
				/// 8: 1:1.2
				/// 9: 1:1</remarks>
				public int? AspectHeightRatio {
					get {
						return aspectHeightRatio;
					}
					set {
						aspectHeightRatio = value;
						// Option slot 2 is shared with BarcodeSize, CharacterExclusion and
						// StartStopCharacters, and the last one set wins. Assigning null clears
						// slot 2, so option 2 is not sent, even if a different property had filled
						// it.
						parameter2 = value;
					}
				}

				/// <summary>
				/// ADDOgrade 2D Barcodes: MaxiCode 
				/// 
				/// Gets or sets the aspect width of the barcode area. 
				/// </summary>
				/// <remarks>
				/// Values
				/// 2: 3.3:1
				/// 3: 2.7:1
				/// 4: 2.3:1
				/// 5: 1.9:1
				/// 6: 1.6:1
				/// 7: 1.4:1
				/// 8: 1.2:1
				/// 9: 1:1</remarks>
				public int? AspectWidthRatio {
					get {
						return aspectWidthRatio;
					}
					set {
						aspectWidthRatio = value;
						// Option slot 3 is shared with BarTextScaling and SeparatorRowHeight. The
						// last one set decides option 3, and null clears the slot for all three.
						parameter3 = value;
					}
				}

				/// <summary>
				/// AdvancedGS1 DataBar Expanded barcode shape - specifies the aspect ratio of the barcode.
				/// </summary>
				/// <remarks>
				/// Value
				/// 0: expanded
				/// 1: expanded stacked (4 bars per row) 
				/// 2: expanded stacked (2 bars per row)</remarks>
				public int? BarcodeShape {
					get {
						return barcodeShape;
					}
					set {
						barcodeShape = value;
						// Option slot 1 is shared with ColumnsPerRow, DataStructureFormat,
						// FlagCharacter, SecurityLevel, SegmentsPerRow and SelectableECI.
						// Whichever of these was set last decides what Draw sends as option 1. The
						// other backing fields keep their old values, so their getters and the XML
						// form can show values that are no longer sent.
						parameter1 = value;
					}
				}

				/// <summary>
				/// AdvancedMatrix, MaxiCode, QR-, Aztec, GS1 DataMatrix, 2D Composite barcodes - specifies 
				/// the barcode display size (barcode can grow or shrink automatically based on its data).
				/// </summary>
				/// <remarks>
				/// Value
				/// 0: small
				/// 1: large</remarks>
				public int? BarcodeSize {
					get {
						return barcodeSize;
					}
					set {
						barcodeSize = value;
						parameter2 = value;
					}
				}

				/// <summary>
				/// AdvancedGS1 DataBar Composite barcode - specifies whether to print the barcode 
				/// text of the linear component barcode (true) or the Matrix component barcode (false).  
				/// The barcode text set in data is not changed in all cases. Only the barcode context 
				/// is printed or not printed.
				/// </summary>
				/// <remarks>
				/// Value
				/// true: Print barcode text of the linear component barcode
				/// false: Print barcode text of the Matrix component barcode</remarks>
				public bool? BarText2DEnable {
					get {
						return barText2DEnable;
					}
					set {
						barText2DEnable = value;
						// The argument is a bool?, so this binds to Convert.ToInt32(object): true
						// gives 1, false gives 0, and null also gives 0. Assigning null therefore
						// leaves slot 6 holding 0, which Draw still sends, unlike the int?
						// properties, where null empties the slot. Slot 6 is shared with
						// SymbolAppend and Truncate.
						parameter6 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: GS1 DataMatrix - specifies the barcode text scaling. Matrix code and 
				/// "9999AI" are printed with the specified number of decimal places. Barcode text including 
				/// "0100Xn.n" will not be rounded over. Text scaling is ignored for Data Application 
				/// Identifiers that cannot be decoded (91-96, 99) and resolves to 0.
				/// </summary>
				public int? BarTextScaling {
					get {
						return barTextScaling;
					}
					set {
						barTextScaling = value;
						parameter3 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: EAN128-, Interleaved 2 of 5, Code 39, Code 128 - specifies 
				/// whether character exclusion is performed for start, stop, check digit char, etc. 
				/// </summary>
				/// <remarks>
				/// Value
				/// true: Perform character exclusion (characters are excluded)
				/// false: Does not perform character exclusion (characters are not excluded)</remarks>
				public bool? CharacterExclusion {
					get {
						return characterExclusion;
					}
					set {
						characterExclusion = value;
						// The value is inverted on purpose. true gives 0 and false gives 1, and
						// null gives 0 because null == false is false for a bool?. Slot 2
						// therefore holds 1 only when exclusion is explicitly false.
						parameter2 = Convert.ToInt32(value == false);
					}
				}

				/// <summary>
				/// Barcode: PDF417 - specifies the number of columns. 
				/// </summary>
				/// <remarks>
				/// Range
				/// 2: Minimum
				/// 30: Maximum</remarks>
				public int? Columns {
					get {
						return columns;
					}
					set {
						columns = value;
						// Option slot 5 is shared with MenuSymbol, ReflectanceReversal and
						// SeparatorCharacter, and the last one set wins.
						parameter5 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: MicroPDF417 - specifies the number of columns in a MicroPDF417 barcode. 
				/// Default value: 1 (1 column)            
				/// </summary>
				/// <remarks>
				/// Range:
				/// 1 = auto
				/// 2 = 2 Columns
				/// 3 = 3 Columns
				/// 4 = 4 Columns</remarks>
				public int? ColumnsPerRow {
					get {
						return columnsPerRow;
					}
					set {
						columnsPerRow = value;
						parameter1 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: AdvancedGS1 DataBar Composite - specifies the code data 
				/// structure format of the Matrix component barcode.
				/// </summary>
				/// <remarks>
				/// Value
				/// 0: CC-A
				/// 1: CC-B
				/// 2: CC-C</remarks>
				public int? DataStructureFormat {
					get {
						return dataStructureFormat;
					}
					set {
						dataStructureFormat = value;
						parameter1 = value;
					}
				}

				/// <summary>
				/// Barcode AdvancedQR, Aztec - specifies whether a full form is used within a 
				/// symbol with ECI data. 
				/// </summary>
				/// <remarks>
				/// Has no effect on barcode full form is used.
				/// 
				/// Value
				/// true: full form
				/// false: compact (normal) form</remarks>
				public bool? ECISupport {
					get {
						return eCISupport;
					}
					set {
						eCISupport = value;
						// Slot 7 is written only by this property. As with the other bool?
						// options, null stores 0 here rather than clearing the slot.
						parameter7 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: QR-, Aztec, and 2D Composite - specifies 
				/// the code error correction level. 
				/// </summary>
				/// <remarks>
				/// Value
				/// QR-Code
				/// 0: no error correction is allowed
				/// 1: L (7% error correction)
				/// 2: M (15% error correction)
				/// 3: Q (25% error correction)
				/// 4: H (30% error correction)
				/// 
				/// Aztec
				/// 0: 5% error correction is allowed
				/// 3: Quality level 3 (5~23% error correction for 4~589 modules)
				/// 4: Quality level 4 (23~37% error correction for 4~257 modules)
				/// 5: Quality level 5 (36~50% error correction for 4~121 modules)
				/// 6: Quality level 6 (50% or more error correction for 4~41 modules)
				/// 
				/// 2D Composite
				/// 0: not available
				/// 1: available 
				/// 2: Number of code words is 8
				/// 3: Number of code words is 10
				/// 4: Number of code words is 14
				/// 5: Number of code words is 18
				/// 6: Number of code words is 22
				/// 7: Number of code words is 30
				/// 8: Number of code words is 38
				/// 9: Number of code words is 50
				/// 10: Number of code words is 62
				/// 11: Number of code words is 78
				/// 12: Number of code words is 94
				/// 13: Number of code words is 118
				/// 14: Number of code words is 142
				/// 15: Number of code words is 174
				/// 16: Number of code words is 206</remarks>        
				public int? ErrorCorrection {
					get {
						return errorCorrection;
					}
					set {
						errorCorrection = value;
						// Option slot 4 is shared with Height2D, KeyboardEntryCheck and Rows.
						// Which meaning the native side applies depends on the barcode type
						// selected in Draw.
						parameter4 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: ISBT 128 - specifies whether to insert 
				/// ">" and Function Code 1 (FNC1) into the barcode creation data
				/// </summary>
				/// <remarks>
				/// Value
				/// true: Yes
				/// false: No</remarks>
				public bool? FlagCharacter {
					get {
						return flagCharacter;
					}
					set {
						flagCharacter = value;
						// true gives 1, false or null gives 0, so the slot always has a value
						// after any assignment.
						parameter1 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: QR-, Micro QR-, Aztec, GS1 DataMatrix, 2D Composite - 
				/// specifies the 2D code vertical size invalid.
				/// 
				/// This parameter setting is ineffective in the following cases:
				/// 
				/// QR (model 1)
				/// Micro QR (all versions)
				/// Aztec (Compact symbol)
				/// </summary>
				/// <remarks>
				/// Range 0: Auto (not set)
				/// 1: 1 dot
				/// ~
				/// 199: 199 dots</remarks>
				public int? Height2D {
					get {
						return height2D;
					}
					set {
						height2D = value;
						parameter4 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: EAN128-, Interleaved 2 of 5 - specifies whether to 
				/// generate a check digit automatically or manually.
				/// true: The barcode is generated manually. The check digit specified in the 
				/// barcode data received at the RPC Server/Client is used.
				/// 
				/// false: The barcode is automatically generated, regardless of the need 
				/// for the check digit in the barcode data received at the RPC Server/Client.
				/// </summary>
				public bool? KeyboardEntryCheck {
					get {
						return keyboardEntryCheck;
					}
					set {
						keyboardEntryCheck = value;
						// true gives 1, false or null gives 0 in slot 4, replacing whatever
						// ErrorCorrection, Height2D or Rows stored there.
						parameter4 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: QR-Code - specifies the menu symbol mode. 
				/// </summary>
				/// <remarks>
				/// Value
				/// true: normal
				/// false: menu
				/// </remarks>
				public bool? MenuSymbol {
					get {
						return menuSymbol;
					}
					set {
						menuSymbol = value;
						// true gives 1, false or null gives 0 in slot 5, which ReflectanceReversal
						// also writes.
						parameter5 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: UPC-A/UPC-E/UPC-A with GS1 DataBar/UPC-E with GS1 DataBar
				/// 
				/// Gets or sets whether the top and bottom of the barcode are reversed.
				/// true: Barcode top and bottom reflectance are reversed (180° of rotation)
				/// false: Barcode top and bottom reflectance are not reversed
				/// </summary>
				public bool? ReflectanceReversal {
					get {
						return reflectanceReversal;
					}
					set {
						reflectanceReversal = value;
						parameter5 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: MicroPDF417 - specifies the number of rows in a 
				/// MicroPDF417 barcode. 
				/// </summary>
				/// <remarks>
				/// Range:
				/// 0 = auto
				/// 4 =  4 ROWS
				/// 6 = 6 ROWS
				/// 8 = 8 ROWS
				/// 10 = 10 ROWS
				/// 12 = 12 ROWS
				/// 14 = 14 ROWS
				/// 16 = 16 ROWS
				/// 18 = 18 ROWS
				/// 20 = 20 ROWS
				/// 22 = 22 ROWS
				/// 24 = 24 ROWS
				/// 26 = 26 ROWS
				/// 28 = 28 ROWS
				/// 30 = 30 ROWS
				/// 32 = 32 ROWS
				/// 34 = 34 ROWS
				/// 36 = 36 ROWS
				/// 38 = 38 ROWS
				/// 40 = 40 ROWS
				/// 42 = 42 ROWS
				/// 44 = 44 ROWS</remarks>
				public int? Rows {
					get {
						return rows;
					}
					set {
						rows = value;
						parameter4 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: PDF417, MaxiCode - Selects a PDF417 error correction level.
				/// </summary>
				/// <remarks>
				/// PDF417 Range
				/// 0 = auto
				/// 1 = ECC L=2
				/// 2 = ECC L=4
				/// 3 = ECC L=8
				/// 4 = ECC L=16
				/// 5 = ECC L=32
				/// 6 = ECC L=64
				/// 7 = ECC L=128
				/// 8 = ECC L=256
				/// 
				/// MaxiCode Range
				/// 0 = 01234  10  10
				/// 1 = 012345 12  10
				/// 2 = 0123456 15 10
				/// 3 = 01234567 17 10
				/// 4 = 012345678 20 10
				/// 5 = 0123456789 22 10
				/// 6 = 01234567890 25 10
				/// 7 = 012345678901 27 10
				/// 8 = 01234567 33 14
				/// 9 = 012345678 37 14
				/// 10 = 0123456789 41 14
				/// 11 = 01234567890 45 14
				/// 12 = 012345678901 49 14
				/// 13 = 0123456789012 53 14
				/// 14 = 01234567890123 57 14
				/// 15 = 012345678901234 61 14
				/// 16 = 0123456789012345 65 14</remarks>
				public int? SecurityLevel {
					get {
						return securityLevel;
					}
					set {
						securityLevel = value;
						parameter1 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: PDF417 - specifies the number of segments per row. 
				/// </summary>
				/// <remarks>
				/// Range
				/// 0: auto
				/// 1.. 15</remarks>
				public int? SegmentsPerRow {
					get {
						return segmentsPerRow;
					}
					set {
						segmentsPerRow = value;
						parameter1 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: AdvancedGS1 DataBar Expanded - adjusts the widths of 
				/// separator characters during expanded stacked creation.  
				/// 
				/// The widths of separator characters can be adjusted by specifying an adjustment value. 
				/// The adjustment value is expressed in dots. 
				/// 
				/// * Expanded stacked (4 bars per row) is not available if 8 dots or more is specified. 
				/// * Expanded stacked (2 bars per row) is not available if 20 dots or more is specified.
				/// </summary>
				/// <remarks>
				/// Range:
				/// 0..
				/// -1: auto (the lower limit depends on print resolution)</remarks>
				public int? SeparatorCharacter {
					get {
						return separatorCharacter;
					}
					set {
						separatorCharacter = value;
						parameter5 = value;
					}
				}

				/// <summary>
				/// Barcode: AdvancedGS1 DataBar Expanded - adjusts the height of the separator bar 
				/// between barcode rows during expanded stacked barcode creation.
				/// The heights of separator are expressed in dots. 
				/// This parameter setting is ineffective during expanded barcode creation. 
				/// </summary>
				/// <remarks>
				/// Range:
				/// 0...msize- 5: Adjustment value (dots)
				/// -1: auto</remarks>
				public int? SeparatorRowHeight {
					get {
						return separatorRowHeight;
					}
					set {
						separatorRowHeight = value;
						parameter3 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: EAN128-, Interleaved 2 of 5 - adds start/stop characters.
				/// This parameter is ignored for other barcode types.
				/// </summary>
				/// <remarks>
				/// Value
				/// true: Yes
				/// false: No</remarks>
				public bool? StartStopCharacters {
					get {
						return startStopCharacters;
					}
					set {
						startStopCharacters = value;
						// true gives 1, false or null gives 0 in slot 2, which CharacterExclusion
						// writes with the opposite polarity.
						parameter2 = Convert.ToInt32(value);
					}
				}

				/// <summary>
				/// Barcode Advanced: EAN128-, Interleaved 2 of 5 - adds start/stop characters.
				/// This parameter is ignored for non-composite barcodes.
				/// </summary>
				/// <remarks>
				/// Validation:
				/// 0: ISO/IEC24724
				/// 1: ISO/IEC18004
				/// 9: ISO/IEC21471
				/// 
				/// Aztec barcodes do not require this parameter</remarks>
				public int? SymbolAppend {
					get {
						return symbolAppend;
					}
					set {
						symbolAppend = value;
						parameter6 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: PDF417, QR-, Aztec, GS1 DataMatrix, 2D Composite-
				/// specifies the selectable extended channel interpretation (ECI) number.
				/// Not available if the barcode type is Micro QR-code(ISO/IEC18004 Appendix E or F), 
				/// Aztec rune or GS1 DataMatrix wh the Code Data Structure format is CC-A or CC-B.
				/// </summary>
				/// <remarks>
				/// Range
				/// 0: 
				/// 1: 3
				/// 2: 4
				/// 3: 5
				/// 4: 6
				/// 5: 7
				/// 6: 8
				/// 7: 9
				/// 8: 10
				/// 9: 11
				/// 10: 12
				/// 11: 13
				/// 12: 14
				/// 13: 15
				/// 14: 16
				/// 15: 17
				/// 16: 18
				/// 17: 20
				/// 18: 21
				/// 19: 22
				/// 20: 23
				/// 21: 24
				/// 22: 25
				/// 23: 26
				/// 24: 27
				/// 25: 28
				/// 26: 29
				/// 27: 30
				/// 28: 31
				/// 29: 32
				/// 30: 33
				/// 				
				/// 				
				/// 				
				/// 
				/// 				
				/// 
				/// 31: 180
				/// 32: 255                
				/// </remarks>
				public int? SelectableECI {
					get {
						return selectableECI;
					}
					set {
						selectableECI = value;
						parameter1 = value;
					}
				}

				/// <summary>
				/// Barcode Advanced: UPC-A/UPC-E - specifies whether the check digit is to be truncated 
				/// when UPC2-safety is created.  This parameter is ignored for other barcode types.
				/// </summary>
				/// <remarks>
				/// true: truncate (truncates the check digit. truncated barcodes cannot be scanned by 
				/// laser scanners that do not support truncated code. This parameter should not be used 
				/// in most applications.)
				/// 
				/// false: do not truncate (the check digit is not truncated)</remarks>
				public bool? Truncate {
					get {
						return truncate;
					}
					set {
						truncate = value;
						// true gives 1, false or null gives 0 in slot 6.
						parameter6 = Convert.ToInt32(value);
					}
				}

				~BarAdvanced() {
					Dispose(false);
				}

				/// <summary>
				/// The method for disposing the barcode's advanced options.
				/// </summary>
				public void Dispose() {

					Dispose(true);
					// Use SupressFinalize in case a subclass
					// of this type implements a finalizer.
					GC.SuppressFinalize(this);
				}

				/// <summary>
				/// Disposes the barcode's advanced options.
				/// </summary>
				/// <param name="disposing">
				/// True to release both managed and unmanaged resources; 
				/// false to release only unmanaged resources.
				/// </param>
				protected virtual void Dispose(bool disposing) {
					if (!disposed) {
						if (disposing) {
							//none
						}
					}
					disposed = true;
				} //Dispose

				// These properties are used by .NET XmlSerializer only.

				/// Do not use.  

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool AspectHeightRatioSpecified {
					// XmlSerializer writes a property only when its matching {Name}Specified
					// member is true, so options left null are omitted from the XML. XmlIgnore
					// keeps the flag itself out. With no setter, reading XML does not assign this
					// flag; the value property's setter runs instead, and that also refills the
					// option slot. The same applies to every Specified member below.
					get {
						return AspectHeightRatio != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool AspectWidthRatioSpecified {
					get {
						return AspectWidthRatio != null;
					}
				}


				/// Do not use.  

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool BarcodeShapeSpecified {
					get {
						return BarcodeShape != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool BarcodeSizeSpecified {
					get {
						return BarcodeSize != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool BarText2DEnableSpecified {
					get {
						return BarText2DEnable != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool BarTextScalingSpecified {
					get {
						return BarTextScaling != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool CharacterExclusionSpecified {
					get {
						return CharacterExclusion != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool ColumnsSpecified {
					get {
						return Columns != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool ColumnsPerRowSpecified {
					get {
						return ColumnsPerRow != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool DataStructureFormatSpecified {
					get {
						return DataStructureFormat != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool ECISupportSpecified {
					get {
						return ECISupport != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool ErrorCorrectionSpecified {
					get {
						return ErrorCorrection != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool FlagCharacterSpecified {
					get {
						return FlagCharacter != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool Height2DSpecified {
					get {
						return Height2D != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool KeyboardEntryCheckSpecified {
					get {
						return KeyboardEntryCheck != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool MenuSymbolSpecified {
					get {
						return MenuSymbol != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool ReflectanceReversalSpecified {
					get {
						return ReflectanceReversal != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool RowsSpecified {
					get {
						return Rows != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool SecurityLevelSpecified {
					get {
						return SecurityLevel != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool SegmentsPerRowSpecified {
					get {
						return SegmentsPerRow != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool SeparatorCharacterSpecified {
					get {
						return SeparatorCharacter != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool SeparatorRowHeightSpecified {
					get {
						return SeparatorRowHeight != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool StartStopCharactersSpecified {
					get {
						return StartStopCharacters != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool SymbolAppendSpecified {
					get {
						return SymbolAppend != null;
					}
				}


				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool SelectableECISpecified {
					get {
						return SelectableECI != null;
					}
				}

				/// Do not use.

				//the serializer will include it only if this condition is true
				[System.Xml.Serialization.XmlIgnore]
				public bool TruncateSpecified {
					get {
						return Truncate != null;
					}
				}
			}
		} //Barcode

		/// <summary>
		/// Abstract class for data drawing objects in the drawing.
		/// </summary>
		[Serializable]
		[System.Xml.Serialization.XmlInclude(typeof(Barcode))]
		[System.Xml.Serialization.XmlInclude(typeof(Text))]
		[System.Xml.Serialization.XmlInclude(typeof(Line))]
		[System.Xml.Serialization.XmlInclude(typeof(Rectangle))]
		[System.Xml.Serialization.XmlInclude(typeof(Image))]

		public abstract class Base : IDisposable {

			/// <summary>
			/// Sent as the print position before Draw, and used as the start point for Line.
			/// </summary>
			public Point Point;

			/// <summary>
			/// The default anchor is the bottom-left corner, with direction 0 and magnification 1 ×
			/// 1.
			/// </summary>
			Alignment alignment = Alignment.LeftBottom;
			int direction = 0;

			bool partialRendering = false;
			int widthMagnification = 1;
			int heightMagnification = 1;

			/// <summary>
			/// Stays 0 until the first Render.
			/// </summary>
			int renderedWidth;
			int renderedHeight;

			string name = string.Empty;

			bool basedisposed = false;

			/// <summary>
			/// The constructor for the Base drawing object.
			/// </summary>
			protected Base() {
			}

			/// <summary>
			/// Gets or sets the alignment used when drawing the object.
			/// </summary>        
			public Alignment Alignment {
				get {
					return alignment;
				}
				set {
					alignment = value;
				}
			} //Alignment

			/// <summary>
			/// Gets or sets the drawing direction used when drawing 
			/// the object.
			/// </summary>        
			public int Direction {
				get {
					return direction;
				}
				set {
					direction = value;
				}
			} //Direction

			/// <summary>
			/// Gets or sets the partial rendering.
			/// </summary>
			/// <remarks>
			/// All drawing objects within this drawing will be checked for rendering 
			/// within the drawing dimensions set in width and height. 
			/// If a part of the drawing object is rendered outside these dimensions, 
			/// it is not rendered. If partial rendering was enabled, 
			/// it would render all objects but only up to the set width and height.
			/// </remarks>
			public bool PartialRendering {
				get {
					return partialRendering;
				}
				set {
					partialRendering = value;
				}
			} //PartialRendering

			/// <summary>
			/// Gets or sets the width magnification.
			/// 1 = normal magnification
			/// </summary>        
			public int WidthMagnification {
				get {
					return widthMagnification;
				}
				set {
					widthMagnification = value;
				}
			} //WidthMagnification

			/// <summary>
			/// Gets or sets the height magnification.
			/// 1 = normal magnification
			/// </summary>        
			public int HeightMagnification {
				get {
					return heightMagnification;
				}
				set {
					heightMagnification = value;
				}
			} //HeightMagnification

			public string Name {
				get {
					return name;
				}
				set {
					name = value;
				}
			} //Name

			/// <summary>
			/// The finalizer reaches the derived Dispose overrides through the virtual call.
			/// </summary>
			~Base() {
				Dispose(false);
			}

			/// <summary>
			/// Disposes the drawing's Base object.
			/// </summary>
			public void Dispose() {

				Dispose(true);
				// Use SupressFinalize in case a subclass of this type implements a finalizer.
				GC.SuppressFinalize(this);

			} //Dispose

			/// <summary>
			/// Disposes the object for drawing.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected virtual void Dispose(bool disposing) {

				if (!basedisposed) {

					if (disposing) {
						//none                        
					}

				}
				basedisposed = true;

			} //Dispose

			/// <summary>
			/// Renders a drawing object to the specified drawing.
			/// </summary>
			/// <param name="drawing">Drawing object.</param>        
			public void Render(Drawing drawing) {

				if (drawing == null) {
					throw new ArgumentNullException("drawing");
				}

				// The drawing is selected by id before any setting, and everything after this
				// applies to that buffer. Because the selection is repeated for each object, an
				// object can be rendered into several drawings in turn.
				int returnValue = NativeMethods.idlSelectDrawing(drawing.imageBufferId);
				NativeMethods.HandleError(returnValue);

				// Position, alignment, direction, magnification and clipping are re-sent for every
				// object, so none of them carry over from the object drawn before.
				returnValue = NativeMethods.idlSetPrintPosition(this.Point.X, this.Point.Y);
				NativeMethods.HandleError(returnValue);

				// Alignment values follow a keypad layout: 3 × row + column + 1, with row 0 at the
				// bottom to 2 at the top and column 0 at the left to 2 at the right. For example,
				// CenterMiddle is 3 × 1 + 1 + 1 = 5. Renumbering the enum changes the placement on
				// the page.
				returnValue = NativeMethods.idlSetAlignment((int)alignment);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetDirection(direction);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetMagnification(widthMagnification, heightMagnification);
				NativeMethods.HandleError(returnValue);

				// Clipping is on when either this object's flag or the drawing's flag is true.
				// Drawing false and object true sends 1; drawing true sends 1 whatever the object
				// says. An object therefore cannot opt out of clipping that the drawing has
				// enabled.
				returnValue = NativeMethods.idlSetClipping(Convert.ToInt32(partialRendering || drawing.PartialRendering));
				NativeMethods.HandleError(returnValue);

				// The type-specific settings and the actual render happen in the override. Base's
				// own Draw does nothing, so a subclass without an override only changes native
				// settings.
				this.Draw();

				// The size is read after Draw and replaced on every Render, even when rendering
				// into a different drawing. These calls return sizes rather than status codes, so
				// they do not go through HandleError.
				renderedWidth = NativeMethods.idlGetRenderedWidth();
				renderedHeight = NativeMethods.idlGetRenderedHeight();

			} //Render

			/// <summary>
			/// Returns the rendered width. 
			/// </summary>
			/// <returns>Rendered width.</returns>        
			public int GetRenderedWidth() {
				return renderedWidth;
			} //GetRenderedWidth

			/// <summary>
			/// Returns the rendered height.
			/// </summary>
			/// <returns>Rendered height.</returns>
			public int GetRenderedHeight() {
				return renderedHeight;
			} //GetRenderedHeight

			/// <summary>
			/// Helper methods for drawing.
			/// </summary>
			internal virtual void Draw() {
			}
		}

		/// <summary>
		/// Represents an ellipse drawing object.
		/// </summary>
		public class Ellipse : Base {

			int height = 1;
			int width = 1;
			int lineWidth = 1;

			bool disposed = false;

			/// <summary>
			/// Ellipse drawing object constructor.
			/// </summary>
			public Ellipse() {
			}

			/// <summary>
			/// Ellipse drawing object constructor with specified position and dimensions.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="height">Height of the Ellipse.</param>
			/// <param name="width">Width of the Ellipse.</param>
			public Ellipse(int x, int y, int width, int height) {

				Point.X = x;
				Point.Y = y;
				this.width = width;
				this.height = height;

			}

			/// <summary>
			/// Ellipse drawing object constructor with specified position and dimensions.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="height">Height of the Ellipse.</param>
			/// <param name="width">Width of the Ellipse.</param>
			/// <param name="lineWidth">Width of the outline.</param>
			public Ellipse(int x, int y, int width, int height, int lineWidth) {

				Point.X = x;
				Point.Y = y;
				this.width = width;
				this.height = height;
				this.lineWidth = lineWidth;
			}

			/// <summary>
			///  Gets or sets the height of.the ellipse object.
			/// </summary>        
			public int Height {
				get {
					return height;
				}
				set {
					height = value;
				}
			} //Height

			/// <summary>
			/// Gets or sets the width of the ellipse object.
			/// </summary>
			public int Width {
				get {
					return width;
				}
				set {
					width = value;
				}
			} //Width
			/// <summary>
			/// Gets or sets the outline width of the ellipse object.
			/// </summary>
			public int LineWidth {
				get {
					return lineWidth;
				}
				set {
					lineWidth = value;
				}
			} //LineWidth

			/// <summary>
			/// Dispose The disposed ellipse object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				base.Dispose(disposing);

				if (!disposed) {

					if (disposing) {
						//none
					}

				}
				disposed = true;

			} //Dispose

			internal override void Draw() {

				// Only the size is passed. Position and anchor come from the settings Base.Render
				// sends just before, so this works only when called through Render.
				int returnValue = NativeMethods.idlRenderEllipse(width, height, lineWidth);
				NativeMethods.HandleError(returnValue);

			} //Draw
		} //Ellipse

		/// <summary>
		/// Represents an image drawing object.
		/// </summary>
		public class Image : Base {

			string fileName = string.Empty;

			bool disposed = false;

			/// <summary>
			/// Image drawing object constructor.
			/// </summary>
			public Image() {
			}

			/// <summary>
			/// Image drawing object constructor with the specified position 
			/// and path to the image file.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="fileName">Path to the image file on the device.</param>
			public Image(int x, int y, string fileName) {

				Point.X = x;
				Point.Y = y;
				this.fileName = fileName;
			}

			/// <summary>
			/// Gets or sets the image file name.
			/// </summary>
			public string FileName {
				get {
					return fileName;
				}
				set {
					fileName = value;
				}
			} //FileName


			/// <summary>
			/// Dispose The disposed image object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				base.Dispose(disposing);

				if (!disposed) {

					if (disposing) {
						//none
					}

				}

				disposed = true;

			} //Dispose

			/// <summary>
			/// Converts the file name of image to its string representation.
			/// </summary>
			/// <returns>The String representation of the file name.</returns>
			public override string ToString() {
				return fileName;
			} //ToString

			internal override void Draw() {
				// The path is forwarded unchanged, and it is empty when the parameterless
				// constructor was used.
				int returnValue = NativeMethods.idlRenderImage(fileName);
				NativeMethods.HandleError(returnValue);
			} //Draw     
		} //Image

		/// <summary>
		/// Represents a line drawing object.
		/// </summary>
		public class Line : Base {

			/// <summary>
			/// End point of the line.
			/// </summary>
			public Point EndPoint;

			bool disposed = false;

			int lineWidth = 1;

			/// <summary>
			/// Line drawing object constructor.
			/// </summary>
			public Line() {
			}

			/// <summary>
			/// Line drawing object constructor.
			/// </summary>
			/// <param name="x1">X coordinate origin.</param>
			/// <param name="y1">Y coordinate origin.</param>
			/// <param name="x2">X coordinate destination.</param>
			/// <param name="y2">Y coordinate destination.</param>
			public Line(int x1, int y1, int x2, int y2) {

				Point.X = x1;
				Point.Y = y1;
				EndPoint.X = x2;
				EndPoint.Y = y2;

			}

			/// <summary>
			/// Line drawing object constructor.
			/// </summary>
			/// <param name="x1">X coordinate origin.</param>
			/// <param name="y1">Y coordinate origin.</param>
			/// <param name="x2">X coordinate destination.</param>
			/// <param name="y2">Y coordinate destination.</param>
			/// <param name="lineWidth">Line width.</param>
			public Line(int x1, int y1, int x2, int y2, int lineWidth) {

				Point.X = x1;
				Point.Y = y1;
				EndPoint.X = x2;
				EndPoint.Y = y2;
				this.lineWidth = lineWidth;
			}

			/// <summary>
			/// Gets or sets the width of the line object.
			/// </summary>        
			public int LineWidth {
				get {
					return lineWidth;
				}
				set {
					lineWidth = value;
				}
			} //LineWidth

			/// <summary>
			/// Dispose The disposed line object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				base.Dispose(disposing);

				if (!disposed) {

					if (disposing) {
						//none

					}
				}
				disposed = true;

			} //Dispose

			internal override void Draw() {

				// Both end points are passed explicitly, in addition to the print position that
				// Base.Render set from the same Point.
				int returnValue = NativeMethods.idlRenderLine(this.Point.X, this.Point.Y,
					EndPoint.X, EndPoint.Y, lineWidth);
				NativeMethods.HandleError(returnValue);

			} //Draw
		} //Line

		/// <summary>
		/// Represents a rectangular drawing object.
		/// </summary>
		public class Rectangle : Base {

			int height = 1;
			int width = 1;
			int lineWidth = 1;

			bool disposed = false;

			/// <summary>
			/// Rectangle drawing object constructor.
			/// </summary>
			public Rectangle() {
			}

			/// <summary>
			/// Rectangle drawing object constructor with specified position and dimensions.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="height">Height of the rectangle.</param>
			/// <param name="width">Width of the rectangle.</param>
			public Rectangle(int x, int y, int width, int height) {

				Point.X = x;
				Point.Y = y;
				this.width = width;
				this.height = height;

			}

			/// <summary>
			/// Rectangle drawing object constructor with specified position and dimensions.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="height">Height of the rectangle.</param>
			/// <param name="width">Width of the rectangle.</param>
			/// <param name="lineWidth">Width of the outline.</param>
			public Rectangle(int x, int y, int width, int height, int lineWidth) {

				Point.X = x;
				Point.Y = y;
				this.width = width;
				this.height = height;
				this.lineWidth = lineWidth;
			}

			/// <summary>
			/// Gets or sets the height rectangle.
			/// </summary>        
			public int Height {
				get {
					return height;
				}
				set {
					height = value;
				}
			} //Height

			/// <summary>
			/// Gets or sets the width of the rectangle.
			/// </summary>
			public int Width {
				get {
					return width;
				}
				set {
					width = value;
				}
			} //Width



			/// <summary>
			/// Gets or sets the outline width of the rectangle.
			/// </summary>
			public int LineWidth {
				get {
					return lineWidth;
				}
				set {
					lineWidth = value;
				}
			} //LineWidth

			/// <summary>
			/// Dispose The disposed rectangle object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				base.Dispose(disposing);

				if (!disposed) {

					if (disposing) {
						// none
					}

				}
				disposed = true;

			} //Dispose

			internal override void Draw() {

				// Only the size is passed. Position and anchor come from Base.Render, which runs
				// first.
				int returnValue = NativeMethods.idlRenderBox(width, height, lineWidth);
				NativeMethods.HandleError(returnValue);

			} //Draw
		} //Rectangle

		/// <summary>
		/// Represents a text drawing object.
		/// </summary>
		public class Text : Base {

			CharacterEncoding characterEncoding = CharacterEncoding.UTF8;

			byte[] byteData;

			string fontName = "Univers";
			string data = string.Empty;

			int height = 12;
			int widthEnlargement = 100;
			int slant;

			/// <summary>
			/// Both are null by default, and they take effect only as a pair.
			/// </summary>
			byte? inlineFormattingStartChar = null;
			byte? inlineFormattingStopChar = null;


			bool disposed = false;

			/// <summary>
			/// Text drawing object constructor.
			/// </summary>
			public Text() {
			}

			/// <summary>
			/// Text drawing object constructor with specified position and font name.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="fontName">Name of the font.</param>
			public Text(int x, int y, string fontName) {
				Point.X = x;
				Point.Y = y;
				this.fontName = fontName;
			}

			/// <summary>
			/// Text drawing object constructor with specified position, font name and data.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="fontName">Name of the font.</param>
			/// <param name="data">Text data.</param>
			public Text(int x, int y, string fontName, string data) {
				Point.X = x;
				Point.Y = y;
				this.fontName = fontName;
				this.data = data;
				// A null data argument throws ArgumentNullException from GetBytes. The other
				// constructors leave byteData null until Data or ByteData is set, and Draw needs
				// it.
				byteData = System.Text.Encoding.UTF8.GetBytes(data);
				characterEncoding = CharacterEncoding.UTF8;
			}

			/// <summary>
			/// Gets or sets the font name used for rendering text.
			/// Default value: Univers
			/// </summary>
			public string FontName {
				get {
					return fontName;
				}
				set {
					fontName = value;
				}
			} //FontName

			/// <summary>
			/// Gets or sets the text data. The default Unicode character encoding 
			/// is UTF8. To change the character encoding, use the CharacterEncoding 
			/// property.
			/// </summary>
			public string Data {
				get {
					return data;
				}
				set {
					data = value;
					byteData = System.Text.Encoding.UTF8.GetBytes(data);
					// The encoding is reset to UTF-8 so that the bytes and the encoding stay
					// matched. Setting Data after CharacterEncoding discards a custom encoding.
					characterEncoding = CharacterEncoding.UTF8;
				}
			} //Data

			/// <summary>
			/// Gets or sets the byte array of text data.
			/// </summary>
			public byte[] ByteData {
				get {
					return byteData;
				}
				set {
					byteData = value;
					// Only the string copy is cleared. The bytes must already be in the current
					// CharacterEncoding, because they are sent unchanged.
					data = string.Empty;
				}
			} //ByteData

			/// <summary>
			/// Gets or sets the slant level of the characters.
			/// </summary>
			public int Slant {
				get {
					return slant;
				}
				set {
					slant = value;
				}
			} //Slant

			/// <summary>
			/// Gets or sets the character height.
			/// </summary>
			public int Height {
				get {
					return height;
				}
				set {
					height = value;
				}
			} //Height

			/// <summary>
			/// Gets or sets the single width multiplier for the text enlargement.
			/// 100 = preset value.
			/// </summary>
			public int WidthEnlargement {
				get {
					return widthEnlargement;
				}
				set {
					widthEnlargement = value;
				}
			} //WidthEnlargement

			/// <summary>
			/// Gets or sets the character encoding for the text. Default
			/// character encoding is Unicode with UTF8 media. 
			/// </summary>
			public CharacterEncoding CharacterEncoding {
				get {
					return characterEncoding;
				}
				set {
					characterEncoding = value;
					// Only the string is cleared; byteData is not re-encoded. For a non-UTF-8
					// encoding, supply ByteData already encoded, and do not set Data afterwards.
					data = string.Empty;
				}
			} //CharacterEncoding

			public byte? InlineFormattingStartChar {
				get {
					return inlineFormattingStartChar;
				}
				set {
					inlineFormattingStartChar = value;
				}
			} //InlineFormattingStartChar

			public byte? InlineFormattingStopChar {
				get {
					return inlineFormattingStopChar;
				}
				set {
					inlineFormattingStopChar = value;
				}
			} //InlineFormattingStopChar

			/// <summary>
			/// Dispose The disposed text object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				base.Dispose(disposing);

				if (!disposed) {

					if (disposing) {
						//none
					}

				}
				disposed = true;

			} //Dispose

			/// <summary>
			/// Converts the text data to its string representation.
			/// </summary>
			/// <returns>The String representation of the text.</returns>
			public override string ToString() {
				return data;
			} //ToString

			internal override void Draw() {

				// All text settings are re-sent for each object, so one text's font or encoding
				// never leaks into the next.
				int returnValue = NativeMethods.idlSetTextCharEncoding((int)characterEncoding);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextFont(fontName);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextSize(height);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextSlant(slant);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextSizeRatio(widthEnlargement);
				NativeMethods.HandleError(returnValue);

				// Both markers must be set; with only one set, the plain render path is used. Each
				// byte widens to an int from 0 to 255.
				if (inlineFormattingStartChar.HasValue && inlineFormattingStopChar.HasValue) {

					returnValue = NativeMethods.idlRenderInlineFormText(byteData,
						byteData.Length, (int)inlineFormattingStartChar,
						(int)inlineFormattingStopChar);
					NativeMethods.HandleError(returnValue);

				} else {

					// byteData must be non-null here, and the length is in bytes.
					returnValue = NativeMethods.idlRenderText(byteData, byteData.Length);
					NativeMethods.HandleError(returnValue);

				}

			} //Draw
		} //Text

		/// <summary>
		/// Draws the specified text in the box to the specified drawing.
		/// </summary>
		public class TextBox : Base {
			CharacterEncoding characterEncoding = CharacterEncoding.UTF8;

			byte[] byteData;

			string fontName = "Univers";
			string data = string.Empty;

			int height = 12;
			int widthEnlargement = 100;
			int slant;

			int boxHeight = 1;
			int boxWidth = 1;
			/// <summary>
			/// Defaults to 0, and the six-argument constructor leaves it there.
			/// </summary>
			int boxLineWidth;

			int horizontalOffset;
			int verticalOffset;

			/// <summary>
			/// The defaults are a single line feed byte as the hard delimiter and a single 'E' byte
			/// as the soft delimiter. Both arrays are passed unchanged to the native render.
			/// </summary>
			byte[] lineDelimiter = new byte[] { (byte)'\n' };
			byte[] softDelimiter = new byte[] { (byte)'E' };


			byte? inlineFormattingStartChar = null;
			byte? inlineFormattingStopChar = null;

			bool disposed = false;

			/// <summary>
			/// Constructor.
			/// </summary>
			public TextBox() {
			}

			/// <summary>
			/// Constructor with parameters.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="fontName">Font name.</param>
			/// <param name="data">Text.</param>
			/// <param name="boxWidth">Width of the text box.</param>
			/// <param name="boxHeight">Height of the text box.</param>
			public TextBox(int x, int y, string fontName, string data, int boxWidth, int boxHeight) {
				Point.X = x;
				Point.Y = y;
				this.fontName = fontName;
				this.data = data;
				this.boxWidth = boxWidth;
				this.boxHeight = boxHeight;
				// Encoded to UTF-8 and marked as UTF-8, the same as the Data setter. A null data
				// argument throws.
				byteData = System.Text.Encoding.UTF8.GetBytes(data);
				characterEncoding = CharacterEncoding.UTF8;
			}

			/// <summary>
			/// Constructor with parameters.
			/// </summary>
			/// <param name="x">X coordinate.</param>
			/// <param name="y">Y coordinate.</param>
			/// <param name="fontName">Font name.</param>
			/// <param name="data">Text.</param>
			/// <param name="boxWidth">Width of the text box.</param>
			/// <param name="boxHeight">Height of the text box.</param>
			/// <param name="lineWidth">Width of the outline.</param>
			public TextBox(int x, int y, string fontName, string data, int boxWidth, int boxHeight, int lineWidth) {
				Point.X = x;
				Point.Y = y;
				this.fontName = fontName;
				this.data = data;
				this.boxWidth = boxWidth;
				this.boxHeight = boxHeight;
				boxLineWidth = lineWidth;
				byteData = System.Text.Encoding.UTF8.GetBytes(data);
				characterEncoding = CharacterEncoding.UTF8;
			}

			/// <summary>
			/// Gets or sets the font name used for rendering text. 
			/// </summary>        
			public string FontName {
				get {
					return fontName;
				}
				set {
					fontName = value;
				}
			} //FontName

			/// <summary>
			/// Gets or sets the text data. The default Unicode character encoding 
			/// is UTF8. To change the character encoding, use the CharacterEncoding 
			/// property.
			/// </summary>
			public string Data {
				get {
					return data;
				}
				set {
					data = value;
					byteData = System.Text.Encoding.UTF8.GetBytes(data);
					characterEncoding = CharacterEncoding.UTF8;
				}
			} //Data

			/// <summary>
			/// Gets or sets the byte array of the text data.
			/// </summary>        
			public byte[] ByteData {
				get {
					return byteData;
				}
				set {
					byteData = value;
					data = string.Empty;
				}
			} //ByteData

			/// <summary>
			/// Gets or sets the slant level of the text.
			/// </summary>
			public int Slant {
				get {
					return slant;
				}
				set {
					slant = value;
				}
			} //Slant

			/// <summary>
			/// Gets or sets the character height of the text.
			/// </summary>
			public int Height {
				get {
					return height;
				}
				set {
					height = value;
				}
			} //Height

			/// <summary>
			/// Gets or sets the single width multiplier for text enlargement.
			/// 100 = preset value.
			/// </summary>
			public int WidthEnlargement {
				get {
					return widthEnlargement;
				}
				set {
					widthEnlargement = value;
				}
			} //WidthEnlargement

			/// <summary>
			/// Gets or sets the character encoding for the text. The default
			/// character encoding is Unicode with UTF8 media.
			/// </summary>
			public CharacterEncoding CharacterEncoding {
				get {
					return characterEncoding;
				}
				set {
					characterEncoding = value;
					// Only the string is cleared; byteData keeps its bytes, which are not
					// re-encoded.
					data = string.Empty;
				}
			} //CharacterEncoding

			/// <summary>
			/// Gets or sets the height of the text box.
			/// </summary>        
			public int BoxHeight {
				get {
					return boxHeight;
				}
				set {
					boxHeight = value;
				}
			} //BoxHeight

			/// <summary>
			/// Gets or sets the width of the text box.
			/// </summary>
			public int BoxWidth {
				get {
					return boxWidth;
				}
				set {
					boxWidth = value;
				}
			} //BoxWidth

			/// <summary>
			/// Gets or sets the outline width of the text box.
			/// </summary>
			public int BoxLineWidth {
				get {
					return boxLineWidth;
				}
				set {
					boxLineWidth = value;
				}
			} //BoxLineWidth

			/// <summary>
			/// Gets or sets the horizontal offset for aligning the 
			/// text on the text box. Default: 0
			/// </summary>
			public int HorizontalOffset {
				get {
					return horizontalOffset;
				}
				set {
					horizontalOffset = value;
				}
			} //HorizontalOffset

			/// <summary>
			/// Gets or sets the vertical offset for aligning the text on the text box.
			/// Default: 0
			/// </summary>
			public int VerticalOffset {
				get {
					return verticalOffset;
				}
				set {
					verticalOffset = value;
				}
			} //VerticalOffset

			/// <summary>
			/// Gets or sets the line delimiter ASCII characters sequence. Default
			/// is Line Feed (0A). Maximum of 4 ASCII bytes are allowed. 
			/// Note: The setting, Secondary Line Feed, affects the line delimiter.
			/// </summary>
			public byte[] LineDelimiter {
				get {
					return lineDelimiter;
				}
				set {
					lineDelimiter = value;
				}
			} //LineDelimiter

			/// <summary>
			/// Gets or sets the soft delimiter ASCII characters sequence. 
			/// Default is E (one byte). Maximum of 4 ASCII bytes are allowed 
			/// </summary>
			public byte[] SoftDelimiter {
				get {
					return softDelimiter;
				}
				set {
					softDelimiter = value;
				}
			} //SoftDelimiter

			public byte? InlineFormattingStartChar {
				get {
					return inlineFormattingStartChar;
				}
				set {
					inlineFormattingStartChar = value;
				}
			} //InlineFormattingStartChar

			public byte? InlineFormattingStopChar {
				get {
					return inlineFormattingStopChar;
				}
				set {
					inlineFormattingStopChar = value;
				}
			} //InlineFormattingStopChar


			/// <summary>
			/// Dispose The disposed text box object.
			/// </summary>
			/// <param name="disposing">
			/// True to release both managed and unmanaged resources; 
			/// false to release only unmanaged resources.
			/// </param>
			protected override void Dispose(bool disposing) {

				base.Dispose(disposing);

				if (!disposed) {

					if (disposing) {
						//none
					}

				}
				disposed = true;

			} //Dispose

			/// <summary>
			/// Converts the TextBox's data to its string representation.
			/// </summary>
			/// <returns>The String representation of the TextBox's data.</returns>
			public override string ToString() {
				return data;
			} //ToString

			internal override void Draw() {

				int returnValue = NativeMethods.idlSetTextCharEncoding((int)characterEncoding);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextFont(fontName);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextSize(height);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextSlant(slant);
				NativeMethods.HandleError(returnValue);

				returnValue = NativeMethods.idlSetTextSizeRatio(widthEnlargement);
				NativeMethods.HandleError(returnValue);

				// The inline form is used only when both markers are set; otherwise the plain text
				// box render is used.
				if (inlineFormattingStartChar.HasValue && inlineFormattingStopChar.HasValue) {

					returnValue = NativeMethods.idlRenderInlineFormTextBox(byteData,
						byteData.Length, boxWidth, boxHeight,
						boxLineWidth, horizontalOffset, verticalOffset,
						lineDelimiter, softDelimiter, (int)inlineFormattingStartChar,
						(int)inlineFormattingStopChar);

				} else {

					returnValue = NativeMethods.idlRenderTextBox(byteData,
						byteData.Length, boxWidth, boxHeight,
						boxLineWidth, horizontalOffset, verticalOffset,
						lineDelimiter, softDelimiter);
				}

				// A single status check covers whichever branch ran.
				NativeMethods.HandleError(returnValue);

			} //Draw
		} //TextBox

		#endregion
	} //Drawing

} //ns
