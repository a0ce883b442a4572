/*
 * Invokes each subscriber of a multicast delegate in turn, catching and tracing any exception so
 * one failing handler does not stop the rest.
 */
using System;
using System.Diagnostics;
namespace HidDevice
{
    // Helper procedures for handling events
    public class EventsHelper
    {
        // Fire an event for all subscribers
        public static void Fire(Delegate del, params object[] args)
        {
            // A null delegate means no subscribers, so nothing is fired.
            if (null == del) return;
            foreach (Delegate handler in del.GetInvocationList())
            {
                try
                {
                    handler.DynamicInvoke(args);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("EventsHelper.Fire");
                    Trace.WriteLine(ex.Message);
                }
            }
        }
    }
}
