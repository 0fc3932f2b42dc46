/*
 * Drives the display, keypad and LED through the library's simulated device. idlStubTouch and
 * idlStubKey inject touches and keys, and the handlers record what reached them. A touch goes to
 * the topmost object on the canvas, and the canvas background gets its own nonzero id. Handlers
 * added with += run in the order they were added, and -= removes only the given one.
 */
using System;
using Xunit;
using static ObroMex.Tests.StandIn;

namespace ObroMex.Tests
{
    public class UITests
    {
        [Fact]
        public void TouchesReachTheObjectTouched()
        {
            using (UI ui = new UI())
            using (UI.Canvas canvas = new UI.Canvas())
            using (UI.Canvas.Rectangle rectangle = new UI.Canvas.Rectangle(10, 10, 50, 50))
            {
                // The canvas is 240 by 320 dots.
                Assert.Equal(new[] { 240, 320 }, new[] { canvas.Width, canvas.Height });
                string seen = string.Empty;
                rectangle.MouseDown += (sender, e) => seen += "down " + e.X + "," + e.Y + ";";
                rectangle.MouseUp += (sender, e) => seen += "up;";
                rectangle.MouseMove += (sender, e) => seen += "move;";
                UI.Canvas.MouseEventHandler second = (sender, e) => seen += "second;";
                rectangle.MouseDown += second;
                UI.Canvas c = canvas + rectangle;

                // The down touch returns the rectangle's id. Both MouseDown handlers then run in
                // the order they were added, before the move and up handlers.
                int id = idlStubTouch(0, 20, 30);
                idlStubTouch(2, 21, 31);
                idlStubTouch(1, 21, 31);
                Assert.Equal("down 20,30;second;move;up;", seen);
                rectangle.MouseDown -= second;
                seen = string.Empty;
                idlStubTouch(0, 20, 30);
                Assert.Equal("down 20,30;", seen);

                c -= rectangle;
                // Once the rectangle is removed, the touch lands on the background. That gives a
                // different, nonzero id and no rectangle event.
                int background = idlStubTouch(0, 20, 30);
                Assert.NotEqual(0, background);
                Assert.NotEqual(id, background);
                Assert.Equal("down 20,30;", seen);

                c += rectangle;
                // Clear also takes the rectangle off the canvas, even though it was just added
                // back.
                canvas.Clear();
                Assert.NotEqual(id, idlStubTouch(0, 20, 30));
                Assert.Equal("down 20,30;", seen);
                Assert.Throws<ArgumentNullException>(() => canvas + null);
            }
        }

        [Fact]
        public void TheHigherLayerGetsTheTouch()
        {
            using (UI.Canvas canvas = new UI.Canvas())
            using (UI.Canvas.Rectangle lower = new UI.Canvas.Rectangle(100, 100, 40, 40, new Color(0xFF, 0, 0)))
            using (UI.Canvas.Rectangle upper = new UI.Canvas.Rectangle(110, 110, 40, 40))
            {
                string seen = string.Empty;
                lower.MouseDown += (sender, e) => seen = "lower";
                upper.MouseDown += (sender, e) => seen = "upper";
                canvas.AddObject(lower);
                canvas.AddObject(upper);
                idlStubTouch(0, 120, 120);
                // Where the rectangles overlap, the one added later takes the touch.
                Assert.Equal("upper", seen);

                lower.Layer = 1;
                idlStubTouch(0, 120, 120);
                // Once lower's Layer is set to 1, it takes the touch at the same point.
                Assert.Equal("lower", seen);
            }
        }

        [Fact]
        public void TextSizeComesFromTheDevice()
        {
            using (UI.Canvas canvas = new UI.Canvas())
            using (UI.Canvas.Text text = new UI.Canvas.Text(0, 0, "Hi"))
            {
                canvas.AddObject(text);
                // Each character is half the 26-dot height wide. Hi gives 26 by 26 and Hello gives
                // 65 by 26, and a change to Data updates the size.
                Assert.Equal(new Size(2 * 26 / 2, 26), text.Size);
                text.Data = "Hello";
                Assert.Equal(new Size(5 * 26 / 2, 26), text.Size);
            }
        }

        [Fact]
        public void TimerTicksUntilTheRunExits()
        {
            using (UI.Canvas canvas = new UI.Canvas())
            using (UI.Canvas.Timer timer = new UI.Canvas.Timer())
            {
                int ticks = 0, counted = 0;
                timer.Interval = 10;
                timer.Tick += (sender, e) => counted++;
                timer.Tick += (sender, e) =>
                {
                    if (++ticks == 3)
                    {
                        // Exit called from inside a tick handler makes Run return. Both handlers
                        // ran on each of the three ticks.
                        canvas.Exit();
                    }
                };
                timer.Start();
                canvas.Run();
                Assert.Equal((3, 3), (ticks, counted));
            }
        }

        [Fact]
        public void AStoppedTimerDoesNotTick()
        {
            using (UI.Canvas canvas = new UI.Canvas())
            using (UI.Canvas.Timer stopped = new UI.Canvas.Timer())
            using (UI.Canvas.Timer exit = new UI.Canvas.Timer())
            {
                int ticks = 0;
                stopped.Interval = 10;
                stopped.Tick += (sender, e) => ticks++;
                stopped.Enabled = true;
                // Stop overrides the earlier Enabled = true. The exit timer ends Run after 100 ms,
                // long enough for several 10 ms ticks had the timer still been running.
                stopped.Stop();
                exit.Interval = 100;
                exit.Tick += (sender, e) => canvas.Exit();
                exit.Start();
                canvas.Run();
                Assert.Equal(0, ticks);
            }
        }

        [Fact]
        public void KeysRaiseKeyDownAndKeyUp()
        {
            using (UI.Keypad keypad = new UI.Keypad())
            {
                char down = '\0', up = '\0';
                int downs = 0;
                UI.Keypad.KeyEventHandler count = (sender, e) => downs++;
                keypad.KeyDown += count;
                keypad.KeyDown += (sender, e) => down = e.KeyChar;
                keypad.KeyUp += (sender, e) => up = e.KeyChar;
                // idlStubKey returns 1 when a handler received the key. Code 193 raises KeyDown
                // with 'A', code 65 raises KeyUp with 'A', and code 194 raises KeyDown with 'B'.
                Assert.Equal(1, idlStubKey(193));
                Assert.Equal(('A', '\0', 1), (down, up, downs));
                idlStubKey(65);
                Assert.Equal('A', up);
                keypad.KeyDown -= count;
                idlStubKey(194);
                // After count is removed, the other KeyDown handler still runs, but downs stays at
                // 1.
                Assert.Equal(('B', 1), (down, downs));
            }
        }

        [Fact]
        public void LedStateIsSetAndReadBack()
        {
            using (UI.LED led = new UI.LED(LEDId.Pause))
            {
                led.State = LEDState.Blinking;
                Assert.Equal(LEDState.Blinking, led.State);
                // The LED is switched off again for the tests that follow.
                led.State = LEDState.Off;
            }
            // An LEDId cast from 14 is refused with error code 108.
            Assert.Equal(108, Assert.Throws<GeneralException>(() => new UI.LED((LEDId)14)).ErrorCode);
        }
    }
}
