/*
 * Reads fixed-size input reports from a HID knob device on a background thread and turns them into
 * button and rotation events. Open creates the stream, the exit event and the thread; Close
 * signals the event and joins the thread, and the reader disposes the stream as it exits. The
 * reader keeps a running rotation value clamped to the lower and upper bounds and passes it, with
 * both bounds, to subscribers through EventsHelper.Fire. Handlers therefore run on the reader
 * thread, not on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.Security;
using System.Xml.Linq;
namespace HidDevice
{
    public unsafe class PowerMate
    {
        /// Callback type when rotation event occurs
        public delegate void RotationHandler(RotationalDirection direction, int value, int value1, int value2, int value3);
        /// Callback type when Button event occurs
        public delegate void ButtonHandler(ButtonState bs, int value, int value1, int value2);
        /// Constructor
        public unsafe PowerMate()
        {
            rotationDelegate = null;
            buttonDelegate = null;

            handleToDevice = null;
            inputThread = null;
            exitEvent = null;

            rotationValue = 0;
            // The default range is -100 to 100; the running rotation value starts at 0 and is
            // clamped into this range on each turn.
            rotationLowerBound = -100;
            rotationUpperBound = 100;
        }

        /// Lower Bound parameter of RotationEvent
        public int LowerBound
        {
            get { return rotationLowerBound; }
            set { rotationLowerBound = value; }
        }
        /// Upper Bound parameter of RotationEvent
        public int UpperBound
        {
            get { return rotationUpperBound; }
            set { rotationUpperBound = value; }
        }
        /// Tuning speed
        public byte tuneRate
        {
            // Stored in speed1, which is passed unchanged as the last argument of each rotation
            // event.
            set { speed1 = value;
            Trace.WriteLine("new speed " + value);
            }
        }

        /// When a rotation event occurs inform interested parties
        public event RotationHandler RotateEvent
        {
            add { rotationDelegate = (RotationHandler)Delegate.Combine(rotationDelegate, value); }
            remove { rotationDelegate = (RotationHandler)Delegate.Remove(rotationDelegate, value); }
        }

        /// When a Button event occurs inform interested parties
        public event ButtonHandler ButtonEvent
        {
            add { buttonDelegate = (ButtonHandler)Delegate.Combine(buttonDelegate, value); }
            remove { buttonDelegate = (ButtonHandler)Delegate.Remove(buttonDelegate, value); }
        }

        /// Open the device at devicePath and start reading its input reports
        public void Open(string devicePath)
        {
            // FileShare.ReadWrite lets other handles to the device stay open while this one reads.
            FileStream device = new FileStream(devicePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            exitEvent = new ManualResetEvent(false);
            inputThread = new Thread(() => ReadReports(device));
            // A background thread does not keep the process alive if Close is never called.
            inputThread.IsBackground = true;
            inputThread.Start();
        }

        /// Stop reading the device and close it
        public void Close()
        {
            if (null == inputThread) return;
            // Setting the event ends the reader loop at its next check; Join then waits until the
            // reader has left its using block and closed the stream.
            exitEvent.Set();
            inputThread.Join();
            inputThread = null;
        }

        // Read 7-byte input reports, [1] the button and [2] the signed turn, until exitEvent is set
        private void ReadReports(FileStream device)
        {
            byte[] report = new byte[7];
            int count = 0;
            bool held = false;
            using (device)
            {
                while (!exitEvent.WaitOne(0))
                {
                    // Read may return fewer bytes than requested, so count accumulates across
                    // reads until the 7-byte report is complete.
                    count += device.Read(report, count, report.Length - count);
                    if (count < report.Length)
                    {
                        // The device has not sent the rest of the report yet.
                        exitEvent.WaitOne(10);
                        continue;
                    }
                    count = 0;
                    // Any nonzero byte 1 counts as pressed; a button event fires only when that
                    // state differs from the last one, so repeated reports with the same state
                    // fire nothing.
                    if (held != (0 != report[1]))
                    {
                        held = !held;
                        EventsHelper.Fire(buttonDelegate, held ? ButtonState.Down : ButtonState.Up, rotationValue, rotationLowerBound, rotationUpperBound);
                    }
                    // Casting to sbyte makes the turn signed: for example, 0xFE becomes -2 and
                    // fires Left.
                    int turn = (sbyte)report[2];
                    if (0 != turn)
                    {
                        // Clamp to the bounds: for example, value 99 with turn +3 and upper bound
                        // 100 gives 100; the event still fires even when clamping leaves the value
                        // unchanged.
                        rotationValue = Math.Max(rotationLowerBound, Math.Min(rotationUpperBound, rotationValue + turn));
                        EventsHelper.Fire(rotationDelegate, turn > 0 ? RotationalDirection.Right : RotationalDirection.Left, rotationValue, rotationLowerBound, rotationUpperBound, speed1);
                    }
                }
            }
        }

        // Implementation
        private HWND__* hNWnd;
        private HWND__* hTWnd;


        private RotationHandler rotationDelegate;
        private ButtonHandler buttonDelegate;

        private void* handleToDevice;
        private Thread inputThread;
        private ManualResetEvent exitEvent;

        private void* hPort;

        private int rotationValue;
        private int lastrotation;
        private int rotationLowerBound;
        private int rotationUpperBound;

        private int bandsel;
        private int bandsel1;
        private int xxx;
        private int txsend;
        private int txsend1;
        private int speed;
        private int speed1;
        private int RIT;
        private int speed4;
        private int RITFreq;

        private int qqq;
        private int aaa;
        private int www;
        private int zzz;


        private uint threadID;
        // List of enumerations
        private enum HidAttributes
        {
            VersionNumber = 0x0311,
            ProductID = 0x0410, // PowerMate
            VendorID = 0x077D,  // Griffin Technology
        }

        public enum RotationalDirection
        {
            Right = 1,
            Left = 0,
        }

        public enum ButtonState
        {
            Up = 0, // pseudo state sent by kernel
            Down = 1,
        }
    }
}
