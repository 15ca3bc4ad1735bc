/*
 * A screen or popup of the interface. A panel is shown by activating its GameObject, directly or
 * through UI.ShowOnly. Each time it is shown, onShow runs: the scene points it at the panel's own
 * set-up, the public Init of GoodJobPanel, GameOverPanel, GiftPanel, PausePanel and the selectors.
 */
using UnityEngine;
using UnityEngine.Events;

public class Pan : MonoBehaviour
{
    [SerializeField] UnityEvent _onShow = new UnityEvent();

    public UnityEvent onShow
    {
        get { return _onShow; }
    }

    void OnEnable()
    {
        _onShow.Invoke();
    }
}
