/*
 * Event data whose only member is a settable query id.
 */
using System;

namespace Fenrolix.EventArguments
{
    public class CommonEventArgs : EventArgs
    {
        public int IdQuery { get; set; }
    }
}
