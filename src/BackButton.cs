/*
 * Put on a panel that answers the back key. While the panel is shown it sits on stack, the panel
 * shown last on top. The back key acts on the top one only: onBack runs (the scene points it at the
 * panel's back action, such as GoodJobPanel.OnBack or MainManager.HandleInGameBack), then the panel
 * is hidden unless hideOnBack is off. PressBack does the same for an on-screen back button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BackButton : MonoBehaviour
{
    static List<BackButton> _stack = new List<BackButton>();
    static BackButton _handledBy;
    static int _handledFrame;

    [SerializeField] bool _hideOnBack = true;
    [SerializeField] UnityEvent _onBack = new UnityEvent();

    public static List<BackButton> stack
    {
        get { return _stack; }
    }

    public UnityEvent onBack
    {
        get { return _onBack; }
    }

    public bool hideOnBack
    {
        get { return _hideOnBack; }
        set { _hideOnBack = value; }
    }

    void OnEnable()
    {
        _stack.Remove(this);
        _stack.Add(this);
    }

    void OnDisable()
    {
        _stack.Remove(this);
    }

    void Update()
    {
        // One back press acts once, even when the panel below updates later in the same frame.
        bool handled = _handledBy != null && _handledFrame == Time.frameCount;
        if (handled || !Input.GetKeyDown(KeyCode.Escape) || _stack[_stack.Count - 1] != this)
        {
            return;
        }
        Back();
    }

    // The back key's action on the panel on top; on-screen back buttons call it too.
    public static void PressBack()
    {
        if (_stack.Count > 0)
        {
            _stack[_stack.Count - 1].Back();
        }
    }

    void Back()
    {
        _handledBy = this;
        _handledFrame = Time.frameCount;
        _onBack.Invoke();
        if (_hideOnBack)
        {
            gameObject.SetActive(false);
        }
    }
}
