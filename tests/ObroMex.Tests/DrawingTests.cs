/*
 * Renders shapes, text, barcodes and images into a Drawing, exports it, and checks single dots in
 * the 1-bit BMP that Export writes. Object coordinates are page dots plus the drawing's left
 * margin. With the default alignment, Y is an object's bottom edge and the object extends upward.
 * Rendered sizes are read from the objects after Export or Render has run.
 */
using System;
using System.IO;
using Xunit;

namespace ObroMex.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Exports the drawing as a 1-bit BMP and returns its bytes.
        /// </summary>
        static byte[] Export(Drawing drawing)
        {
            // A new GUID gives each export its own file, and the .bmp extension selects the BMP
            // format.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            drawing.Export(file);
            byte[] bmp = File.ReadAllBytes(file);
            File.Delete(file);
            return bmp;
        }

        /// <summary>
        /// True where the BMP has a black dot: rows are stored bottom first, a set bit is black.
        /// </summary>
        static bool Dot(byte[] bmp, int x, int y)
        {
            // Width and height are read from the BMP header at byte offsets 18 and 22, and the
            // pixel data offset from offset 10.
            int width = BitConverter.ToInt32(bmp, 18), height = BitConverter.ToInt32(bmp, 22);
            // Each row is padded to a multiple of 4 bytes. For example, a width of 400 gives (400
            // + 31) / 32 * 4 = 52 bytes. With height 300 and y = 60, the row index from the bottom
            // is 239.
            int offset = BitConverter.ToInt32(bmp, 10) + (height - 1 - y) * ((width + 31) / 32 * 4) + x / 8;
            // The leftmost dot of each byte is its top bit. For example, x = 30 is byte 3 with
            // mask 0x80 >> 6 = 0x02.
            return (bmp[offset] & (0x80 >> (x % 8))) != 0;
        }

        [Fact]
        public void ObjectsRenderInOrderAndExportToBmpAndPng()
        {
            Drawing.Rectangle rectangle = new Drawing.Rectangle(20, 100, 60, 40, 2);
            Drawing.Line line = new Drawing.Line(100, 20, 200, 20, 2);
            Drawing.Ellipse ellipse = new Drawing.Ellipse(220, 100, 50, 30);
            Drawing.Text text = new Drawing.Text(20, 150, "Univers", "ABC");
            Drawing.TextBox textBox = new Drawing.TextBox(100, 170, "Univers", "AB\nC", 100, 60, 1);
            Drawing.Barcode barcode = new Drawing.Barcode(220, 290, "CODE128", "12");
            using (Drawing drawing = new Drawing(400, 300, 10))
            {
                drawing.PartialRendering = false;
                // The + operator adds an object and returns the same drawing, so the additions
                // chain.
                Drawing d = drawing + rectangle + line + ellipse + text + textBox + barcode;
                Assert.Same(drawing, d);

                byte[] bmp = Export(drawing);
                Assert.Equal(400, BitConverter.ToInt32(bmp, 18));
                // The rectangle at (20, 100) with width 60, height 40 and a 10-dot margin covers x
                // 30 to 89 and y 60 to 99. Its 2-dot outline sets (31, 80) but leaves the inside
                // (50, 80) clear.
                Assert.True(Dot(bmp, 30, 60) && Dot(bmp, 89, 99) && Dot(bmp, 31, 80));
                Assert.False(Dot(bmp, 50, 80));
                Assert.False(Dot(bmp, 29, 60));

                Assert.Equal(new[] { 60, 40 }, new[] { rectangle.GetRenderedWidth(), rectangle.GetRenderedHeight() });
                // The line runs from 100 to 200 and adds its 2-dot thickness, giving a width of
                // 102.
                Assert.Equal(new[] { 102, 2 }, new[] { line.GetRenderedWidth(), line.GetRenderedHeight() });
                Assert.Equal(new[] { 50, 30 }, new[] { ellipse.GetRenderedWidth(), ellipse.GetRenderedHeight() });
                // Each Univers character here is 6 dots wide and 12 high, so ABC comes out as 18
                // by 12.
                Assert.Equal(new[] { 18, 12 }, new[] { text.GetRenderedWidth(), text.GetRenderedHeight() });
                Assert.Equal(new[] { 100, 60 }, new[] { textBox.GetRenderedWidth(), textBox.GetRenderedHeight() });
                // "12" is 16 bits, 6 of them set: (6 x 3 + 10 x 1) x 2 for the bars, 15 gaps of 2.
                Assert.Equal(new[] { 86, 100 }, new[] { barcode.GetRenderedWidth(), barcode.GetRenderedHeight() });

                // Removing the rectangle clears its former top-left dot at the next export.
                d -= rectangle;
                Assert.False(Dot(Export(drawing), 30, 60));

                string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
                drawing.Export(png);
                // A .png name selects PNG, so the file starts with the PNG signature bytes.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png)[0..4]);
                File.Delete(png);
            }
        }

        [Fact]
        public void SizeComesFromAndGoesToTheMediaSettings()
        {
            using (Configuration config = new Configuration())
            {
                config.SetParameter("Printing,Media,Print Area,Media Width", 640);
                config.SetParameter("Printing,Media,Print Area,Media Length", 480);
                config.SetParameter("Printing,Media,Print Area,Media Margin (X)", 16);
                using (Drawing drawing = new Drawing())
                {
                    // The media settings give the page size, and the 16-dot margin moves the
                    // rectangle's x from 0 to 16. It covers y 5 to 9, so (16, 5) is set and (15,
                    // 5) is not.
                    drawing.AddObject(new Drawing.Rectangle(0, 10, 5, 5));
                    byte[] bmp = Export(drawing);
                    Assert.Equal(new[] { 640, 480 }, new[] { BitConverter.ToInt32(bmp, 18), BitConverter.ToInt32(bmp, 22) });
                    Assert.True(Dot(bmp, 16, 5));
                    Assert.False(Dot(bmp, 15, 5));
                }

                using (Drawing drawing = new Drawing(300, 200))
                {
                    // A Drawing built with an explicit size writes that size back into the media
                    // settings but leaves the margin at 16.
                    Assert.Equal("300", config.GetParameter("Printing,Media,Print Area,Media Width"));
                    Assert.Equal("200", config.GetParameter("Printing,Media,Print Area,Media Length"));
                    Assert.Equal(16, drawing.LeftMargin);
                }

                // The process-wide media settings are set to 800, 1200 and 24 for the tests that
                // follow.
                config.SetParameter("Printing,Media,Print Area,Media Width", 800);
                config.SetParameter("Printing,Media,Print Area,Media Length", 1200);
                config.SetParameter("Printing,Media,Print Area,Media Margin (X)", 24);
            }
        }

        [Fact]
        public void AlignmentPlacesTheBox()
        {
            using (Drawing drawing = new Drawing(200, 200, 0))
            {
                Drawing.Rectangle box = new Drawing.Rectangle(100, 100, 10, 10);
                drawing.AddObject(box);
                byte[] bmp = Export(drawing);
                Assert.True(Dot(bmp, 100, 90) && Dot(bmp, 109, 99));

                box.Alignment = Drawing.Alignment.CenterMiddle;
                bmp = Export(drawing);
                // CenterMiddle centers the 10 by 10 box on (100, 100), so it covers 95 to 104 on
                // both axes.
                Assert.True(Dot(bmp, 95, 95) && Dot(bmp, 104, 104));
                Assert.False(Dot(bmp, 100, 90));
            }
        }

        [Fact]
        public void AnObjectLeavingThePageIsRefusedUnlessPartialRendering()
        {
            using (Drawing drawing = new Drawing(200, 100, 0))
            {
                Drawing.Rectangle box = new Drawing.Rectangle(180, 50, 50, 20);
                drawing.AddObject(box);
                // The box spans x 180 to 229 on a 200-dot page, so Render refuses it with code
                // 103.
                Assert.Equal(103, Assert.Throws<GeneralException>(() => drawing.Render()).ErrorCode);

                drawing.PartialRendering = true;
                // Partial rendering, set either on the drawing or on the box alone, clips the box
                // at column 199.
                Assert.True(Dot(Export(drawing), 199, 30));

                drawing.PartialRendering = false;
                box.PartialRendering = true;
                Assert.True(Dot(Export(drawing), 199, 30));
            }
        }

        [Fact]
        public void MirrorVerticalAxisMovesADotToTheOtherSide()
        {
            using (Drawing drawing = new Drawing(100, 50, 0))
            {
                drawing.AddObject(new Drawing.Rectangle(0, 20, 10, 10));
                drawing.MirrorVerticalAxis = true;
                byte[] bmp = Export(drawing);
                // Mirroring maps x to 99 - x, so the box's column 0 ends up at 99.
                Assert.True(Dot(bmp, 99, 10));
                Assert.False(Dot(bmp, 0, 10));
            }
        }

        [Fact]
        public void BarcodeTypeDataAndText()
        {
            using (Drawing drawing = new Drawing(400, 300, 0))
            {
                Drawing.Barcode barcode = new Drawing.Barcode(10, 200, "NOSUCH", "123");
                drawing.AddObject(barcode);
                // An unknown barcode type gives code 104; data the EAN13 type rejects gives code
                // 105.
                Assert.Equal(104, Assert.Throws<GeneralException>(() => drawing.Render()).ErrorCode);

                barcode.Type = "EAN13";
                barcode.Data = "12A";
                Assert.Equal(105, Assert.Throws<GeneralException>(() => drawing.Render()).ErrorCode);

                barcode.Data = "123";
                drawing.Render();
                int height = barcode.GetRenderedHeight();
                barcode.Text.Enabled = true;
                drawing.Render();
                // Turning on the barcode's text adds 6 + 12 dots to its rendered height.
                Assert.Equal(height + 6 + 12, barcode.GetRenderedHeight());
            }
        }

        [Fact]
        public void InlineFormattingLeavesItsBytesUndrawn()
        {
            using (Drawing drawing = new Drawing(400, 100, 0))
            {
                Drawing.Text text = new Drawing.Text(0, 50, "Univers", "A<b>BC");
                drawing.AddObject(text);
                drawing.Render();
                // Without formatting characters all six bytes are drawn: 6 x 6 = 36 dots.
                Assert.Equal(6 * 6, text.GetRenderedWidth());

                text.InlineFormattingStartChar = (byte)'<';
                text.InlineFormattingStopChar = (byte)'>';
                drawing.Render();
                // Bytes from the start character to the stop character are skipped, leaving A, B
                // and C: 3 x 6 = 18.
                Assert.Equal(3 * 6, text.GetRenderedWidth());
            }
        }

        [Fact]
        public void ImageOutlineHasTheFileHeaderSize()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            using (Drawing source = new Drawing(30, 20, 0))
            {
                source.Export(file);
            }

            using (Drawing drawing = new Drawing(100, 100, 0))
            {
                Drawing.Image image = new Drawing.Image(10, 50, "/nonexistent.bmp");
                drawing.AddObject(image);
                // A missing image file gives code 106 when the drawing is rendered.
                Assert.Equal(106, Assert.Throws<GeneralException>(() => drawing.Render()).ErrorCode);

                image.FileName = file;
                byte[] bmp = Export(drawing);
                Assert.Equal(new[] { 30, 20 }, new[] { image.GetRenderedWidth(), image.GetRenderedHeight() });
                // The 30 by 20 image at (10, 50) covers x 10 to 39 and y 30 to 49. Its corners are
                // set while (20, 40) inside stays clear.
                Assert.True(Dot(bmp, 10, 30) && Dot(bmp, 39, 49));
                Assert.False(Dot(bmp, 20, 40));
            }
            File.Delete(file);
        }

        [Fact]
        public void ExportNeedsAPngOrBmpNameAndObjectsMustNotBeNull()
        {
            using (Drawing drawing = new Drawing(10, 10, 0))
            {
                // An extension other than .png or .bmp gives code 102.
                Assert.Equal(102, Assert.Throws<GeneralException>(() => drawing.Export(Path.GetTempPath() + "label.txt")).ErrorCode);
                Assert.Throws<ArgumentNullException>(() => drawing + null);
            }
        }
    }
}
