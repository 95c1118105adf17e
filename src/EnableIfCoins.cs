/*
 * While enabled, hides the button, image and text, then checks the coin count once a second
 * through IAPManager. When it is above zero they are shown and checking stops. Re-enabling the
 * object hides them and starts checking again, and disabling it stops the check.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Soomla.Store;

public class EnableIfCoins : MonoBehaviour
{
    Text txt;
    Button btn;
    Image img;

    void Awake()
    {
        btn = GetComponent<Button>();
        img = GetComponent<Image>();
        txt = GetComponent<Text>();
    }

    void OnEnable()
    {
        // Awake has found the references, so they are hidden from the first activation on.
        Show(false);
        StopAllCoroutines();
        StartCoroutine(CRCheckEnable());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator CRCheckEnable()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (IAPManager.Instance.GetUserCoins() > 0)
            {
                Show(true);
                // After the break the controls stay shown until the object is disabled and enabled
                // again, even if the coins later drop to zero.
                break;
            }
            else
            {
                Show(false);
            }
        }
    }

    void Show(bool isOn)
    {
        if (btn != null) btn.enabled = isOn;
        if (img != null) img.enabled = isOn;
        if (txt != null) txt.enabled = isOn;
    }
}
