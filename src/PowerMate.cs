using System;
using System.Collections.Generic;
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
            // No subscribers until RotateEvent or ButtonEvent add a handler.
            rotationDelegate = null;
            buttonDelegate = null;

            // A null device handle and no input thread mean no device is open yet.
            handleToDevice = (void*)0;
            inputThread = null;
            exitEvent = null;

            rotationValue = 0;
            // Turn value limits default to -100 through 100 until LowerBound or UpperBound change
            // them.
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
            // The byte widens to int, so speed1 always holds 0 to 255.
            set { int  q = (int)value;  speed1 = q;
            Trace.WriteLine("new speed " + q);
            }
        }

        /// When a rotation event occurs inform interested parties
        public event RotationHandler RotateEvent
        {
            // Delegate.Combine and Remove build a new delegate each time; Remove of a handler that
            // was never added leaves the list unchanged.
            add { rotationDelegate = (RotationHandler)Delegate.Combine(rotationDelegate, value); }
            remove { rotationDelegate = (RotationHandler)Delegate.Remove(rotationDelegate, value); }
        }

        /// When a Button event occurs inform interested parties
        public event ButtonHandler ButtonEvent
        {
            add { buttonDelegate = (ButtonHandler)Delegate.Combine(buttonDelegate, value); }
            remove { buttonDelegate = (ButtonHandler)Delegate.Remove(buttonDelegate, value); }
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

        /// <summary>
        /// Left is 0 and Right is 1, the values passed to RotationHandler.
        /// </summary>
        public enum RotationalDirection
        {
            Right = 1,
            Left = 0,
        }

        public enum ButtonState
        {
            /// <summary>
            /// Up is sent when the button is released and Down while it is held.
            /// </summary>
            Up = 0, // pseudo state sent by kernel
            Down = 1,
        }
    }
}
