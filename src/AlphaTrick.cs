/*
 * Each click replaces any running TweenAlpha on Label and alternates the fade. One click fades
 * from 0 to 1 over 0.25 s after a 0.25 s delay. The next fades from 1 to 0 over 0.2 s with no
 * delay.
 */
using UnityEngine;

public class AlphaTrick : MonoBehaviour {

    public UILabel Label;

    private TweenAlpha alpha;
    private bool mode = false;
    void OnClick() {
        if (alpha != null) {
            Destroy(alpha);
        }
        if (!mode) {
            alpha = Label.gameObject.AddComponent<TweenAlpha>();
            alpha.delay = 0.25f;
            alpha.duration = 0.25f;
            alpha.from = 0;
            alpha.to = 1;
            mode = true;
        } else {
            alpha = Label.gameObject.AddComponent<TweenAlpha>();
            alpha.delay = 0.0f;
            alpha.duration = 0.2f;
            alpha.from = 1f;
            alpha.to = 0;
            mode = false;
        }
    }
}
