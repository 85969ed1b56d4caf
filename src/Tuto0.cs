/*
 * Runs two endless UI animation loops side by side with NGUI tween components added at run time.
 * One cross-fades the element objects in the ring Wind, Water, Fire, Earth. The other passes a
 * yellow-to-red highlight from the label through three arrows and back. In both loops a finishing
 * tween names the next method through eventReceiver and callWhenFinished. That method destroys the
 * tweens of the step before and adds the next pair, so each loop runs entirely on this chain of
 * callbacks.
 */
using UnityEngine;

public class Tuto0 : MonoBehaviour 
{
    #region Public
    public GameObject               Wind;
    public GameObject               Water;
    public GameObject               Fire;
    public GameObject               Earth;
    #endregion
    #region Private
    /// <summary>
    /// The tween pair of the current element step. Only fadeOut carries the callback, and both
    /// share delay and duration so they finish together.
    /// </summary>
    private TweenAlpha              fadeOut;
    private TweenAlpha              fadeIn;

    public GameObject               Label;
    public GameObject               Arrow1;
    public GameObject               Arrow2;
    public GameObject               Arrow3;

    /// <summary>
    /// Color tweens of the current highlight step. They are reused between steps, so in End4 tmpc3
    /// holds the label's tween rather than an arrow's.
    /// </summary>
    private TweenColor              tmpc1;
    private TweenColor              tmpc2;
    private TweenColor              tmpc3;
    private TweenColor              tmpc4;
    #endregion

    #region MONO
    #region Start
    private void Start()
    {
        // The next step is called by its name as a string, so renaming a step method without
        // updating the string here stops the loop.
        fadeOut = Wind.AddComponent<TweenAlpha>();
        fadeOut.delay = 2f;
        fadeOut.duration = 1f;
        fadeOut.eventReceiver = gameObject;
        fadeOut.callWhenFinished = "EndWind";
        fadeOut.from = 1;
        fadeOut.to = 0;

        fadeIn = Water.AddComponent<TweenAlpha>();
        fadeIn.delay = 2f;
        fadeIn.duration = 1f;
        fadeIn.from = 0;
        fadeIn.to = 1;

        // Starts the highlight loop, which never waits on the element loop.
        PostStart();
    }
    #endregion
    #endregion

    #region FUNCTIONS
    #region EndWind
    /// <summary>
    /// The finished pair is destroyed, then Water fades out while Fire fades in. This again happens
    /// after 2 seconds and over 1, so every element step takes 3 seconds.
    /// </summary>
    private void EndWind()
    {
        Destroy(fadeOut);
        Destroy(fadeIn);
        fadeOut = Water.AddComponent<TweenAlpha>();
        fadeOut.delay = 2f;
        fadeOut.duration = 1f;
        fadeOut.eventReceiver = gameObject;
        fadeOut.callWhenFinished = "EndWater";
        fadeOut.from = 1;
        fadeOut.to = 0;

        fadeIn = Fire.AddComponent<TweenAlpha>();
        fadeIn.delay = 2f;
        fadeIn.duration = 1f;
        fadeIn.from = 0;
        fadeIn.to = 1;
    }
    #endregion

    #region EndWater
    private void EndWater()
    {
        Destroy(fadeOut);
        Destroy(fadeIn);
        fadeOut = Fire.AddComponent<TweenAlpha>();
        fadeOut.delay = 2f;
        fadeOut.duration = 1f;
        fadeOut.eventReceiver = gameObject;
        fadeOut.callWhenFinished = "EndFire";
        fadeOut.from = 1;
        fadeOut.to = 0;

        fadeIn = Earth.AddComponent<TweenAlpha>();
        fadeIn.delay = 2f;
        fadeIn.duration = 1f;
        fadeIn.from = 0;
        fadeIn.to = 1;
    }
    #endregion

    #region EndFire
    /// <summary>
    /// Fire fades out and Wind fades back in. The callback goes to EndEarth, which closes the ring.
    /// </summary>
    private void EndFire()
    {
        Destroy(fadeOut);
        Destroy(fadeIn);
        fadeOut = Earth.AddComponent<TweenAlpha>();
        fadeOut.delay = 2f;
        fadeOut.duration = 1f;
        fadeOut.eventReceiver = gameObject;
        fadeOut.callWhenFinished = "EndEarth";
        fadeOut.from = 1;
        fadeOut.to = 0;

        fadeIn = Wind.AddComponent<TweenAlpha>();
        fadeIn.delay = 2f;
        fadeIn.duration = 1f;
        fadeIn.from = 0;
        fadeIn.to = 1;
    }
    #endregion

    #region EndEarth
    /// <summary>
    /// Sets up exactly what Start set up, so the element ring repeats every 4 × 3 = 12 seconds.
    /// </summary>
    private void EndEarth()
    {
        Destroy(fadeOut);
        Destroy(fadeIn);
        fadeOut = Wind.AddComponent<TweenAlpha>();
        fadeOut.delay = 2f;
        fadeOut.duration = 1f;
        fadeOut.eventReceiver = gameObject;
        fadeOut.callWhenFinished = "EndWind";
        fadeOut.from = 1;
        fadeOut.to = 0;

        fadeIn = Water.AddComponent<TweenAlpha>();
        fadeIn.delay = 2f;
        fadeIn.duration = 1f;
        fadeIn.from = 0;
        fadeIn.to = 1;
    }
    #endregion

    #region PostStart
    /// <summary>
    /// Also the restart point of the highlight loop. After 1 second the label and first arrow ease
    /// from yellow to red, and only the label's tween calls End2.
    /// </summary>
    private void PostStart()
    {
        tmpc1 = Label.AddComponent<TweenColor>();
        tmpc1.delay = 1f;
        tmpc1.duration = 1f;
        tmpc1.method = UITweener.Method.EaseIn;
        tmpc1.eventReceiver = gameObject;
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
    /// <summary>
    /// Hands the red on with no delay: the first arrow returns to yellow while the second turns
    /// red. Only the second arrow's tween leads on to End3.
    /// </summary>
    private void End2()
    {
        
        Destroy(tmpc1);
        Destroy(tmpc2);

        tmpc2 = Arrow1.AddComponent<TweenColor>();
        tmpc2.duration = 1f;
        tmpc2.method = UITweener.Method.EaseIn;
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
    /// <summary>
    /// The label and third arrow return to yellow over 1.5 seconds, so one highlight cycle lasts 1
    /// + 1 + 1 + 1 + 1.5 = 5.5 seconds.
    /// </summary>
    private void End4()
    {
        
        Destroy(tmpc3);
        Destroy(tmpc4);

        tmpc3 = Label.AddComponent<TweenColor>();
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
    /// <summary>
    /// Re-entering PostStart restarts the highlight with its 1 second delay.
    /// </summary>
    private void EndEnd()
    {

        Destroy(tmpc3);
        Destroy(tmpc4);

        PostStart();

    }
    #endregion
    #endregion
}
