/*
 * The root of the menu interface. ShowOnly hides every panel below it, except the chosen one and
 * the panels holding it, then shows the chosen one. animateFor holds input for a while: buttons
 * ignore clicks while inAnim, which stays true until that time has passed on the frame clock.
 */
using UnityEngine;

public class UI : MonoBehaviour
{
    float _animEnd;

    public bool inAnim
    {
        get { return Time.time < _animEnd; }
    }

    public void animateFor(float time)
    {
        _animEnd = Time.time + time;
    }

    public void ShowOnly(Pan pan)
    {
        Pan[] pans = GetComponentsInChildren<Pan>(true);
        for (int i = 0; i < pans.Length; i++)
        {
            if (!Holds(pans[i].transform, pan.transform))
            {
                pans[i].gameObject.SetActive(false);
            }
        }
        pan.gameObject.SetActive(true);
    }

    static bool Holds(Transform parent, Transform child)
    {
        for (Transform t = child; t != null; t = t.parent)
        {
            if (t == parent)
            {
                return true;
            }
        }
        return false;
    }
}
