using System;

namespace HW.Const
{
    /// <summary>
    /// One timed event of MonoCtl's serialized list; the game reads none of its fields.
    /// </summary>
    [Serializable]
    public class TimingEvent
    {
    }
}
