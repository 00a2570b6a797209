/*
 * Ranks every BtHighScore in the scene by value and numbers them, and slides its view in or out.
 */
using UnityEngine;

public class HighScoreBoard : MonoBehaviour {
    public GameObject view;
    public BtHighScore playerHighScore;
    public UIGrid grid;	
	// Use this for initialization
	void Start () {        
        playerHighScore.Init();
        grid.Reposition();
        BtHighScore[] boards = FindObjectsOfType<BtHighScore>();

        for (int i = 0; i < boards.Length; i++) {
            // Each bubble pass from the end carries the largest remaining value to slot i, so
            // labels run in descending order; values 3, 9, 5 become 9, 5, 3 labelled 1., 2., 3.
            for (int j = boards.Length - 2; j >= i; j--) {
                if (boards[j].value < boards[j + 1].value) {
                    BtHighScore temp = boards[j];
                    boards[j] = boards[j + 1];
                    boards[j + 1] = temp;
                }
            }
            boards[i].index.text = (i + 1).ToString() + ".";
        }
    }

    public void Active()
    {        
        transform.localPosition = Vector3.zero;
        view.GetComponent<TweenPosition>().PlayForward();
    }

    public void Deactive() {        
        transform.position = Vector3.right * -2000;
        view.GetComponent<TweenPosition>().PlayReverse();
    }
}
