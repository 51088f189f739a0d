using System;

namespace TALRORO.Common.EventHandlers
{
    /// <summary>Event data that carries one value.</summary>
    public class TEventArgs<T> : EventArgs
    {
        public TEventArgs(T arg)
        {
            Arg = arg;
        }

        public T Arg { get; set; }
    }

    public delegate void TEventHanlder<T>(object sender, TEventArgs<T> e);

    /// <summary>Event data of a value that changed from OldValue to NewValue.</summary>
    public class MyPropertyChangedEventArgs<T> : EventArgs
    {
        public T OldValue { get; set; }
        public T NewValue { get; set; }
    }

    public delegate void MyPropertyChangedEventHanlder<T>(object sender, MyPropertyChangedEventArgs<T> e);
}
