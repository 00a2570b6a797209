/*
 * Shows a text bubble that scales up over 0.3 s and starts its TweenAlpha three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatDialog : MonoBehaviour
{

    public UILabel textLb;

    public void Active(string text)
    {
        textLb.text = text;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        GetComponent<UI2DSprite>().alpha = 1f;
        LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.3f);

        // Cancelling first restarts the three-second timer when new text arrives before the old
        // text fades.
        CancelInvoke("Deactive");
        Invoke("Deactive", 3);

    }

    private void Deactive()
    {
        GetComponent<TweenAlpha>().ResetToBeginning();
        GetComponent<TweenAlpha>().PlayForward();
    }
}
