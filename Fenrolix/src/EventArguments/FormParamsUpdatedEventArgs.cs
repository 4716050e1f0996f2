/*
 * Event data type that adds no members of its own to EventArgs.
 */
using System;

namespace Fenrolix.EventArguments
{
    public class FormParamsUpdatedEventArgs : EventArgs { }
}
