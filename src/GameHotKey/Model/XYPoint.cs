/*
 * Serializable value for one input step: an event type, an x and y coordinate, and a delay. Each
 * is kept in a private field behind a get/set property, and the constructor assigns through those
 * properties. Because of the [Serializable] attribute, serializers that use it write the private
 * fields, so renaming them changes the serialized form.
 */
using System;

namespace EvlaZo.GameHotKey.Model
{
    [Serializable]
    public class XYPoint
    {
        private int eventType;
        private int x;
        private int y;
        private int delay;

        public XYPoint(int eventType, int x, int y, int delay)
        {
            EventType = eventType;
            X = x;
            Y = y;
            Delay = delay;
        }

        public int EventType
        {
            get
            {
                return eventType;
            }
            set
            {
                eventType = value;
            }
        }

        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public int Delay
        {
            get
            {
                return delay;
            }
            set
            {
                delay = value;
            }
        }


    }
}
