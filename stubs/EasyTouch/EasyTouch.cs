// Small working replacement for the EasyTouch plug-in: its tap events, raised by the host for the object a tap picks.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        internal GameObject pickedObject;

        public GameObject GetCurrentPickedObject()
        {
            return pickedObject;
        }
    }

    public class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_SimpleTap;
        public static event TouchHandler On_LongTap;
        public static event TouchHandler On_LongTapEnd;

        public static void SimpleTap(GameObject pickedObject)
        {
            if (On_SimpleTap != null)
            {
                On_SimpleTap(new Gesture { pickedObject = pickedObject });
            }
        }
    }
}
