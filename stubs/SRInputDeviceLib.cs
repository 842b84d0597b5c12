// Stand-in for the input device library (SRInputDeviceLib): the mouse position, set by the host.
using UnityEngine;

namespace SRInputDeviceLib
{
    public class InputValue<T>
    {
        public T Value;
    }

    public static class SRVLInputManager
    {
        public static readonly InputValue<Vector3> mousePosition = new InputValue<Vector3>();
    }
}
