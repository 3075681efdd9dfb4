/*
 * Holds an event's sender, its event arguments and a resolved parameter as untyped, freely
 * settable values.
 */
using System;

namespace Mivolin.App
{
    public class EventToCommandArgs
    {
        public object Sender
        {
            get; set;
        }

        public object EventArgs
        {
            get; set;
        }

        public object ResolvedParameter
        {
            get; set;
        }
    }
}
