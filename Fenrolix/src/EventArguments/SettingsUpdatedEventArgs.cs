/*
 * Event data holding one form mode, given to the constructor and still settable afterwards.
 */
using System;
using Fenrolix.Enums;

namespace Fenrolix.EventArguments
{
    public class SettingsUpdatedEventArgs : EventArgs
    {
        public FormMode FormMode { get; set; }

        public SettingsUpdatedEventArgs(FormMode formMode)
        {
            this.FormMode = formMode;
        }
    }
}
