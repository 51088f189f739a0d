using System;

namespace TALRORO.ControlLibrary.Base
{
    /// <summary>
    /// Arguments of EventCancelHanlder: the handler sets Cancel to stop what raised it.
    /// </summary>
    public class EventCancelArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
