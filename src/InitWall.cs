/*
 * At startup, moves the right, left and top walls just beyond the visible screen edges, using the
 * world position of the screen's top-right corner.
 */
using UnityEngine;
using DG.Tweening;

public class InitWall : MonoBehaviour {
    public Transform right;
    public Transform left;
    public Transform top;
    Vector2 screen;
    float margin = 2.8f;

    private void Awake() {

        screen = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

        float xpos = screen.x + margin;
        right.localPosition = new Vector3(xpos, right.localPosition.y, right.localPosition.z);
        // The left wall mirrors the right one around x = 0.
        left.localPosition = new Vector3(-xpos, left.localPosition.y, left.localPosition.z);
        float ypos = screen.y + margin;
        top.localPosition = new Vector3(top.localPosition.x, ypos, top.localPosition.z);
    }
}
