using UnityEngine;

/// <summary>
/// Cycles the four element icons by cross-fading one out while the next fades in, and separately
/// walks a yellow-to-red highlight from the label through three arrows, both looping forever.
/// </summary>
public class Tuto0 : MonoBehaviour 
{
    #region Public
    public GameObject               Wind;
    public GameObject               Water;
    public GameObject               Fire;
    public GameObject               Earth;
    #endregion
    #region Private
    private TweenAlpha              tmp1;
    private TweenAlpha              tmp2;

    public GameObject               Label;
    public GameObject               Arrow1;
    public GameObject               Arrow2;
    public GameObject               Arrow3;

    private TweenColor              tmpc1;
    private TweenColor              tmpc2;
    private TweenColor              tmpc3;
    private TweenColor              tmpc4;
    #endregion

    #region MONO
    #region Start
    private void Start()
    {
        // Only the fading-out tween carries the callback, so each step of the cycle is driven by
        // its finish; the fading-in tween shares the same delay and duration and ends at the same
        // time.
        tmp1 = Wind.AddComponent<TweenAlpha>();
        tmp1.delay = 2f;
        tmp1.duration = 1f;
        tmp1.eventReceiver = gameObject;
        tmp1.callWhenFinished = "EndWind";
        tmp1.from = 1;
        tmp1.to = 0;

        tmp2 = Water.AddComponent<TweenAlpha>();
        tmp2.delay = 2f;
        tmp2.duration = 1f;
        tmp2.from = 0;
        tmp2.to = 1;

        PostStart();
    }
    #endregion
    #endregion

    #region FUNCTIONS
    #region EndWind
    private void EndWind()
    {
        // Old tweens are destroyed before new ones are added, so each icon never holds more than
        // one TweenAlpha from this script at a time.
        Destroy(tmp1);
        Destroy(tmp2);
        tmp1 = Water.AddComponent<TweenAlpha>();
        tmp1.delay = 2f;
        tmp1.duration = 1f;
        tmp1.eventReceiver = gameObject;
        tmp1.callWhenFinished = "EndWater";
        tmp1.from = 1;
        tmp1.to = 0;

        tmp2 = Fire.AddComponent<TweenAlpha>();
        tmp2.delay = 2f;
        tmp2.duration = 1f;
        tmp2.from = 0;
        tmp2.to = 1;
    }
    #endregion

    #region EndWater
    private void EndWater()
    {
        Destroy(tmp1);
        Destroy(tmp2);
        tmp1 = Fire.AddComponent<TweenAlpha>();
        tmp1.delay = 2f;
        tmp1.duration = 1f;
        tmp1.eventReceiver = gameObject;
        tmp1.callWhenFinished = "EndFire";
        tmp1.from = 1;
        tmp1.to = 0;

        tmp2 = Earth.AddComponent<TweenAlpha>();
        tmp2.delay = 2f;
        tmp2.duration = 1f;
        tmp2.from = 0;
        tmp2.to = 1;
    }
    #endregion

    #region EndFire
    private void EndFire()
    {
        Destroy(tmp1);
        Destroy(tmp2);
        tmp1 = Earth.AddComponent<TweenAlpha>();
        tmp1.delay = 2f;
        tmp1.duration = 1f;
        tmp1.eventReceiver = gameObject;
        tmp1.callWhenFinished = "EndEarth";
        tmp1.from = 1;
        tmp1.to = 0;

        // Wind fades back in here so the cycle closes: EndEarth then restarts it with the same
        // steps as Start.
        tmp2 = Wind.AddComponent<TweenAlpha>();
        tmp2.delay = 2f;
        tmp2.duration = 1f;
        tmp2.from = 0;
        tmp2.to = 1;
    }
    #endregion

    #region EndEarth
    private void EndEarth()
    {
        Destroy(tmp1);
        Destroy(tmp2);
        tmp1 = Wind.AddComponent<TweenAlpha>();
        tmp1.delay = 2f;
        tmp1.duration = 1f;
        tmp1.eventReceiver = gameObject;
        tmp1.callWhenFinished = "EndWind";
        tmp1.from = 1;
        tmp1.to = 0;

        tmp2 = Water.AddComponent<TweenAlpha>();
        tmp2.delay = 2f;
        tmp2.duration = 1f;
        tmp2.from = 0;
        tmp2.to = 1;
    }
    #endregion

    #region PostStart
    /// <summary>
    /// Also the restart point of the highlight loop, called again from EndEnd after the last arrow
    /// fades back.
    /// </summary>
    private void PostStart()
    {
        tmpc1 = Label.AddComponent<TweenColor>();
        tmpc1.delay = 1f;
        tmpc1.duration = 1f;
        tmpc1.method = UITweener.Method.EaseIn;
        tmpc1.eventReceiver = gameObject;
        // Only the label tween reports its end; Arrow1 runs in step with it because both share the
        // same 1 second delay and duration.
        tmpc1.callWhenFinished = "End2";
        tmpc1.from = Color.yellow;
        tmpc1.to = Color.red;

        tmpc2 = Arrow1.AddComponent<TweenColor>();
        tmpc2.delay = 1f;
        tmpc2.duration = 1f;
        tmpc2.method = UITweener.Method.EaseIn;
        tmpc2.from = Color.yellow;
        tmpc2.to = Color.red;
    }
    #endregion

    #region End2
    private void End2()
    {
        
        Destroy(tmpc1);
        Destroy(tmpc2);

        // No delay from here on: each arrow returns to yellow while the next turns red, so the
        // highlight appears to move along.
        tmpc2 = Arrow1.AddComponent<TweenColor>();
        tmpc2.duration = 1f;
        tmpc2.method = UITweener.Method.EaseIn;
        // No callback name is set, so this receiver triggers nothing; the chain continues from the
        // Arrow2 tween.
        tmpc2.eventReceiver = gameObject;
        tmpc2.from = Color.red;
        tmpc2.to = Color.yellow;

        tmpc3 = Arrow2.AddComponent<TweenColor>();
        tmpc3.duration = 1f;
        tmpc3.method = UITweener.Method.EaseIn;
        tmpc3.eventReceiver = gameObject;
        tmpc3.callWhenFinished = "End3";
        tmpc3.from = Color.yellow;
        tmpc3.to = Color.red;
    }
    #endregion

    #region End3
    private void End3()
    {
        
        Destroy(tmpc2);
        Destroy(tmpc3);

        tmpc3 = Arrow2.AddComponent<TweenColor>();
        tmpc3.duration = 1f;
        tmpc3.method = UITweener.Method.EaseIn;
        tmpc3.eventReceiver = gameObject;
        tmpc3.from = Color.red;
        tmpc3.to = Color.yellow;

        tmpc4 = Arrow3.AddComponent<TweenColor>();
        tmpc4.duration = 1f;
        tmpc4.method = UITweener.Method.EaseIn;
        tmpc4.eventReceiver = gameObject;
        tmpc4.callWhenFinished = "End4";
        tmpc4.from = Color.yellow;
        tmpc4.to = Color.red;
    }
    #endregion

    #region End4
    private void End4()
    {
        
        Destroy(tmpc3);
        Destroy(tmpc4);

        tmpc3 = Label.AddComponent<TweenColor>();
        // The final fade back to yellow takes 1.5 seconds rather than 1, giving a longer pause
        // before the loop restarts.
        tmpc3.duration = 1.5f;
        tmpc3.method = UITweener.Method.EaseIn;
        tmpc3.eventReceiver = gameObject;
        tmpc3.callWhenFinished = "EndEnd";
        tmpc3.from = Color.red;
        tmpc3.to = Color.yellow;

        tmpc4 = Arrow3.AddComponent<TweenColor>();
        tmpc4.duration = 1.5f;
        tmpc4.method = UITweener.Method.EaseIn;
        tmpc4.eventReceiver = gameObject;
        tmpc4.from = Color.red;
        tmpc4.to = Color.yellow;
    }
    #endregion

    #region EndEnd
    private void EndEnd()
    {

        Destroy(tmpc3);
        Destroy(tmpc4);

        PostStart();

    }
    #endregion
    #endregion
}
