using System;

// this is where objects can declare their event data if they have any.
namespace VelsaVio
{
    /// <summary>
    /// Event data holding two pins; both are set only by the constructor.
    /// </summary>
    public class WireDivideEventData : EventArgs
    {
        public WireDivideEventData(Entity_Pin pin1, Entity_Pin pin2)
        {
            Pin1 = pin1;
            Pin2 = pin2;
        }
        public Entity_Pin Pin1 { get; private set; }
        public Entity_Pin Pin2 { get; private set; }
    }
}
