/*
 * Shows or hides this popup and keeps it in MapController.instance.listView while it is showing.
 */
using UnityEngine;

public class PopupGem : MonoBehaviour {

    public InterfaceAnimManager anim;

    public void Active()
    {
        gameObject.SetActive(true);
        anim.forceAppear(true);
        if (!MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Add(gameObject);
        }
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
        if (MapController.instance.listView.Contains(gameObject))
        {
            MapController.instance.listView.Remove(gameObject);
        }
    }
}
