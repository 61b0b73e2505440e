/*
 * Spawns a floating score text that shakes, punches and then destroys itself. Bubbling fetches an
 * item from ContentAssistant, parents it under the UIEffect object and sets its score and colour
 * ID. Start later reads these values to set the text and colour.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TimeBubble : MonoBehaviour
{
    public TextMeshProUGUI text;
    RectTransform textRect;
    public float score;

    public Color[] colors;
    public int colorID = -1;

    void Awake()
    {
        textRect = text.GetComponent<RectTransform>();
    }

    void Start()
    {
        bool negative = score < 0;
        // Non-negative scores get a plus sign, so 5 shows "+5" and -3 shows "-3".
        text.text = (negative ? string.Empty : "+") + score;
        if(colorID >= 0 && colorID < colors.Length)
        {
            text.color = colors[colorID];
        }

        Sequence seq = DOTween.Sequence();
        seq.Append(textRect.DOShakeRotation(1, 90, 10, 90))
            .Join(textRect.DOPunchPosition(Vector2.one, 0.5f, 5, 1));
        seq.OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    void Update()
    {
        // An out-of-range colour ID, such as the field's default of -1, which the two-argument
        // overload leaves unchanged, makes the text switch to a random colour every frame.
        if (colorID < 0 || colorID >= colors.Length)
        {
            text.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        }
    }

    public static void Bubbling(float score, Transform trans, int id)
    {
        TimeBubble bubble = ContentAssistant.main.GetItem<TimeBubble>("TimeBubble", trans.position);
        bubble.transform.SetParent(UIEffect.main.transform);
        bubble.transform.localScale = Vector3.one;
        bubble.score = score;
        bubble.colorID = id;
    }
    public static void Bubbling(float score, Transform trans)
    {
        TimeBubble bubble = ContentAssistant.main.GetItem<TimeBubble>("TimeBubble", trans.position);
        bubble.transform.SetParent(UIEffect.main.transform);
        bubble.transform.localScale = Vector3.one;
        bubble.score = score;
    }
}
