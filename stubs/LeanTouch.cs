// Stand-in for the Lean Touch gesture components. There are no touches here: the components only
// hold what boatPlacementHandler sets on them (the twist axis and whether each is enabled).
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTwistRotateAxis : MonoBehaviour
    {
        public Vector3 Axis;
    }

    public class LeanDragTranslate : MonoBehaviour { }
}
