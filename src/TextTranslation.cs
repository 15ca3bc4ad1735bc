/*
 * Puts the text of its key (TextManager) into the Text beside it when it starts; translate() does it
 * again after the language has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTranslation : MonoBehaviour
{
    [SerializeField] string _key = "";

    public string key
    {
        get { return _key; }
        set { _key = value; }
    }

    void Start()
    {
        translate();
    }

    public void translate()
    {
        GetComponent<Text>().text = TextManager.translate[_key];
    }
}
