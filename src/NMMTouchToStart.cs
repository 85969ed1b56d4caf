/*
 * Sets up the title menu's sky from the local clock and, on the first touch, slides the menu
 * buttons in. Awake places the sun or moon along a diagonal by the hour. At night it also swaps in
 * the moon sprite, shows the stars, darkens the camera and tints every UISprite on objects tagged
 * NightElement. Update waits for a mouse press, or starts at once when NMMCore.Init is already
 * set, then starts the tweens and sets NMMCore.Init so later entries play faster.
 */
using System;
using System.Linq;
using UnityEngine;

public class NMMTouchToStart : MonoBehaviour
{
    private bool _touched = false;
    public UISprite SunMoon;

    // The 2 planet on the background sky plane
    public UISprite SkyLine1;
    public UISprite SkyLine2;

    // Star on the night skyplane
    public GameObject StarPanel;
    /// <summary>
    /// Night camera background; each channel is a 0–255 value divided by 255.
    /// </summary>
    Color _nightCameraColor = new Color(19.0f / 255.0f, 91.0f / 255.0f, 189.0f / 255.0f);

    public Camera Camera;
    // All skyplane element colors "day version"
    public Color NormalSkyLine1Color;
    public Color NormalSkyLine2Color;
    // All skyplane element colors "night version"
    public Color NightSkyLine1Color;
    public Color NightSkyLine2Color;
    GameObject[] _nightElements;

    /// <summary>
    /// Tint applied at night to every UISprite on objects tagged NightElement.
    /// </summary>
    public static Color NightBlue = new Color(108.0f / 255.0f, 126.0f / 255.0f, 1.0f);

    // Button left
    public GameObject ButtonBL1;
    public GameObject ButtonBL2;
    public GameObject ButtonBL4;
    public GameObject ButtonBL5;
    public GameObject ButtonBL6;

    // Button right
    public GameObject ButtonBR1;
    public GameObject ButtonBR2;
    public GameObject ButtonBR3;
    public GameObject ButtonBR4;
    public GameObject ButtonBR5;

    public GameObject HighBar;

    /// <summary>
    /// Static, so it keeps the last computed day or night flag and can be read without an instance.
    /// </summary>
    public static bool IsNight = false;

    void Awake()
    {
        DayNight();
    }

    void DayNight()
    {
        // Only the local hour is used and minutes are ignored, so the sun or moon moves in
        // whole-hour steps.
        DateTime time = DateTime.Now;
        int currentHour = time.Hour;
        float TimeOfDay = 0;

        // Day
        if (currentHour >= 8 && currentHour <= 18)
        {
            // Day covers 8h through 18h with TimeOfDay = (hour - 8) / 10, so 8h gives 0, 13h gives
            // 0.5 and 18h gives 1.
            IsNight = false;
            float difference = currentHour - 8;
            TimeOfDay = difference / 10;
        }
        // Night
        else
        {
            IsNight = true;
            float difference = currentHour;
            // Evening hours count up from 19h and early hours from 0h plus 5, giving one scale
            // across midnight: 0 at 19h, 4 at 23h, 5 at 0h and 12 at 7h.
            if (difference >= 19 && difference <= 23)
            {
                difference -= 19;
            }
            else
            {
                difference += 5;
            }
            // Night runs backwards over its 12 steps: 19h gives 1, 0h gives 1 - 5/12 ≈ 0.58, 7h
            // gives 0.
            TimeOfDay = 1 - difference / 12;
        }

        // Both coordinates grow with TimeOfDay: 0 gives (-515, 640), 0.5 gives (175, 1007.5) and 1
        // gives (865, 1375); z is kept.
        float x = -515 + 1380 * TimeOfDay;
        float y = 640 + (735 * TimeOfDay);
        SunMoon.transform.localPosition = new Vector3(x, y, SunMoon.transform.localPosition.z);

        // Changing the spriteName to fit the moon for night
        if (IsNight)
        {
            _nightElements = GameObject.FindGameObjectsWithTag("NightElement");
            SunMoon.spriteName = "lune";
            // Enabling stars
            StarPanel.SetActive(true);
            // Changing color of the camera background
            Camera.backgroundColor = _nightCameraColor;

            foreach (GameObject elem in _nightElements)
            {
                 UISprite[] comps = elem.GetComponents<UISprite>();
                 foreach (UISprite comp in comps)
                     comp.color = NightBlue;
            }
                 
        }
    }

    void Update()
    {
        if (!_touched)
        {
            // When NMMCore.Init is already set, no press is needed, so returning to this menu
            // replays the entrance at once.
            if (Input.GetMouseButtonDown(0) || NMMCore.Init)
            {
                // Guards the entrance so the tweens are added only once per instance.
                _touched = true;

                // BL and BR read NMMCore.Init before it is set below, so the first entrance runs
                // at full duration.
                BL();
                BR();
                NMMCore.Init = true;

                // Removes this object's TweenAlpha and UILabel once the entrance starts.
                Component.Destroy(GetComponent<TweenAlpha>());
                Component.Destroy(GetComponent<UILabel>());
            }

        }

    }

    void BL()
    {
        // Second entry play a little bit faster
        float TimeMultiplier = (NMMCore.Init) ? 0.35f: 1.0f;
        // Each left button rises from y -300 to y 150, keeping x and z, over 0.5 s. The delays are
        // 0, 0.25, 0.5, 0.75 and 0.75 s, so BL5 and BL6 arrive together. With the 0.35 multiplier
        // the last one arrives at 1.25 × 0.35 ≈ 0.44 s.
        TweenPosition i1 = ButtonBL1.AddComponent<TweenPosition>();
        i1.from = new Vector3(ButtonBL1.transform.localPosition.x, -300, ButtonBL1.transform.localPosition.z);
        i1.to = new Vector3(ButtonBL1.transform.localPosition.x, 150, ButtonBL1.transform.localPosition.z);
        i1.duration = 0.5f * TimeMultiplier;
        i1.method = UITweener.Method.EaseOut;

        TweenPosition i2 = ButtonBL2.AddComponent<TweenPosition>();
        i2.from = new Vector3(ButtonBL2.transform.localPosition.x, -300, ButtonBL2.transform.localPosition.z);
        i2.to = new Vector3(ButtonBL2.transform.localPosition.x, 150, ButtonBL2.transform.localPosition.z);
        i2.delay = 0.25f * TimeMultiplier;
        i2.duration = 0.5f * TimeMultiplier;
        i2.method = UITweener.Method.EaseOut;

        TweenPosition i4 = ButtonBL4.AddComponent<TweenPosition>();
        i4.from = new Vector3(ButtonBL4.transform.localPosition.x, -300, ButtonBL4.transform.localPosition.z);
        i4.to = new Vector3(ButtonBL4.transform.localPosition.x, 150, ButtonBL4.transform.localPosition.z);
        i4.delay = 0.5f * TimeMultiplier;
        i4.duration = 0.5f * TimeMultiplier;
        i4.method = UITweener.Method.EaseOut;

        TweenPosition i5 = ButtonBL5.AddComponent<TweenPosition>();
        i5.from = new Vector3(ButtonBL5.transform.localPosition.x, -300, ButtonBL5.transform.localPosition.z);
        i5.to = new Vector3(ButtonBL5.transform.localPosition.x, 150, ButtonBL5.transform.localPosition.z);
        i5.delay = 0.75f * TimeMultiplier;
        i5.duration = 0.5f * TimeMultiplier;
        i5.method = UITweener.Method.EaseOut;

        TweenPosition i6 = ButtonBL6.AddComponent<TweenPosition>();
        i6.from = new Vector3(ButtonBL6.transform.localPosition.x, -300, ButtonBL6.transform.localPosition.z);
        i6.to = new Vector3(ButtonBL6.transform.localPosition.x, 150, ButtonBL6.transform.localPosition.z);
        i6.delay = 0.75f * TimeMultiplier;
        i6.duration = 0.5f * TimeMultiplier;
        i6.method = UITweener.Method.EaseOut;
    }

    void BR()
    {
        // Second entry play a little bit faster
        float TimeMultiplier = (NMMCore.Init) ? 0.35f : 1.0f;
        // Each right button slides from x 600 to x -340, keeping y and z, with delays rising by
        // 0.2 s. The first and last take 0.6 s and the middle ones 0.8 s.
        TweenPosition i1 = ButtonBR1.AddComponent<TweenPosition>();
        i1.from = new Vector3(600, ButtonBR1.transform.localPosition.y, ButtonBR1.transform.localPosition.z);
        i1.to = new Vector3(-340, ButtonBR1.transform.localPosition.y, ButtonBR1.transform.localPosition.z);
        i1.duration = 0.6f * TimeMultiplier;
        i1.method = UITweener.Method.EaseOut;

        TweenPosition i2 = ButtonBR2.AddComponent<TweenPosition>();
        i2.from = new Vector3(600, ButtonBR2.transform.localPosition.y, ButtonBR2.transform.localPosition.z);
        i2.to = new Vector3(-340, ButtonBR2.transform.localPosition.y, ButtonBR2.transform.localPosition.z);
        i2.duration = 0.8f * TimeMultiplier;
        i2.method = UITweener.Method.EaseOut;
        i2.delay = 0.2f * TimeMultiplier;

        TweenPosition i3 = ButtonBR3.AddComponent<TweenPosition>();
        i3.from = new Vector3(600, ButtonBR3.transform.localPosition.y, ButtonBR3.transform.localPosition.z);
        i3.to = new Vector3(-340, ButtonBR3.transform.localPosition.y, ButtonBR3.transform.localPosition.z);
        i3.duration = 0.8f * TimeMultiplier;
        i3.method = UITweener.Method.EaseOut;
        i3.delay = 0.4f * TimeMultiplier;

        TweenPosition i4 = ButtonBR4.AddComponent<TweenPosition>();
        i4.from = new Vector3(600, ButtonBR4.transform.localPosition.y, ButtonBR4.transform.localPosition.z);
        i4.to = new Vector3(-340, ButtonBR4.transform.localPosition.y, ButtonBR4.transform.localPosition.z);
        i4.duration = 0.8f * TimeMultiplier;
        i4.method = UITweener.Method.EaseOut;
        i4.delay = 0.6f * TimeMultiplier;

        TweenPosition i5 = ButtonBR5.AddComponent<TweenPosition>();
        i5.from = new Vector3(600, ButtonBR5.transform.localPosition.y, ButtonBR5.transform.localPosition.z);
        i5.to = new Vector3(-340, ButtonBR5.transform.localPosition.y, ButtonBR5.transform.localPosition.z);
        i5.duration = 0.6f * TimeMultiplier;
        i5.method = UITweener.Method.EaseOut;
        i5.delay = 0.8f * TimeMultiplier;
        

        // HighBar starts with ButtonBR5 at 0.8 s and stops at x -50, arriving at 1.6 s, or 0.56 s
        // with the 0.35 multiplier.
        TweenPosition i6 = HighBar.AddComponent<TweenPosition>();
        i6.from = new Vector3(600, HighBar.transform.localPosition.y, HighBar.transform.localPosition.z);
        i6.to = new Vector3(-50, HighBar.transform.localPosition.y, ButtonBR5.transform.localPosition.z);
        i6.duration = 0.8f * TimeMultiplier;
        i6.method = UITweener.Method.EaseOut;
        i6.delay = 0.8f * TimeMultiplier;
    }
}
