/*
 * Forwards the press, back-press and release buttons to the moveObject on the object tagged
 * Player, looking it up again on every call.
 */
using UnityEngine;

public class autre : MonoBehaviour
{
    public void pressed()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<moveObject>().MoveForward();
    }

        public void pressedBack()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<moveObject>().MoveBackWard();
    }

    public void released()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<moveObject>().released();
    }
}
