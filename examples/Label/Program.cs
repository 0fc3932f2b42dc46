/*
 * Builds a label from up to three arguments (output file, text, barcode data), exports it as an
 * image and prints each object's rendered size. It then shows the text on the display until a
 * timer has ticked three times. The Communication object stays open across all of these steps, and
 * each Drawing or Canvas owns its objects only inside its using block.
 */
using System;

namespace ObroMex
{
    /// <summary>
    /// Prints a label to a file and shows its text on the display:
    /// Label [file [text [barcode data]]]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // When an argument is missing its default is used, so a run with no arguments writes
            // label.png.
            string file = args.Length > 0 ? args[0] : "label.png";
            string text = args.Length > 1 ? args[1] : "ObroMex";
            string data = args.Length > 2 ? args[2] : "12345";

            using (Communication communication = new Communication())
            {
                using (Configuration config = new Configuration())
                {
                    Console.WriteLine("Media width: " + config.GetParameter("Printing,Media,Print Area,Media Width"));
                }

                using (Drawing drawing = new Drawing())
                {
                    // Export shifts objects right by LeftMargin, so the width is reduced by the
                    // margin to keep the frame's right edge on the page.
                    Drawing.Rectangle frame = new Drawing.Rectangle(0, 0, drawing.Width - drawing.LeftMargin, drawing.Height, 4);
                    // With the default alignment, Y marks an object's bottom edge, so at Y = 0 the
                    // frame would sit above the page.
                    frame.Alignment = Drawing.Alignment.LeftTop;
                    Drawing.Text label = new Drawing.Text(40, 200, "Univers", text);
                    label.Height = 48;
                    Drawing.Barcode barcode = new Drawing.Barcode(40, 600, "CODE128", data);
                    barcode.Text.Enabled = true;

                    // With this set, objects crossing the page edge are clipped; without it,
                    // Render refuses them with error code 103.
                    drawing.PartialRendering = true;
                    drawing.AddObject(frame);
                    drawing.AddObject(label);
                    drawing.AddObject(barcode);
                    drawing.Export(file);

                    Console.WriteLine("Exported " + file);
                    foreach (Drawing.Base drawn in drawing.DrawingObjects)
                    {
                        Console.WriteLine(drawn.GetType().Name + ": " + drawn.GetRenderedWidth() + " x " + drawn.GetRenderedHeight());
                    }
                }

                using (UI.Canvas canvas = new UI.Canvas())
                using (UI.Canvas.Text shown = new UI.Canvas.Text(10, 10, text))
                using (UI.Canvas.Timer timer = new UI.Canvas.Timer())
                {
                    int ticks = 0;
                    canvas.AddObject(shown);
                    // The handler calls Exit on the third 500 ms tick, so Run returns after about
                    // 1.5 seconds.
                    timer.Interval = 500;
                    timer.Tick += (sender, e) =>
                    {
                        Console.WriteLine("Tick " + ++ticks);
                        if (ticks == 3)
                        {
                            canvas.Exit();
                        }
                    };
                    timer.Start();
                    canvas.Run();
                }
            }
        }
    }
}
