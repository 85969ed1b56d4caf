/*
 * Times each turn in network or FakeIA games and shows the elapsed time as a timer sprite on the
 * side whose turn it is. init reads the side from Game.playerTurn and resets the sprites.
 * turnOver, polled each frame, adds Time.deltaTime and reports when 30 seconds have passed. played
 * clears the running total. In other modes turnOver always returns false and init shows the fixed
 * final frame.
 */
using UnityEngine;

public class TimeManager 
{

#region attribute

	float _stackTime;
    float _delta;

    Transform _timer1;
    Transform _timer2;

    bool    _playerTurn;
    int     _last;

#endregion

#region constructor

    public TimeManager()
    {
        _timer1 = GameObject.Find("PlayerImg1").transform.FindChild("Timer");
        _timer2 = GameObject.Find("PlayerImg2").transform.FindChild("Timer");

        _timer1.renderer.enabled = false;
        _timer2.renderer.enabled = false;
    }

#endregion

#region public method

    /// <summary>
    /// The 30-second turn limit is static, so all instances share it.
    /// </summary>
    private static float _timeToNextPlayer = 30f;

    public void init()
    {
        _playerTurn = Game.playerTurn;
        _last = 1;

        _timer1.renderer.enabled = false;
        _timer2.renderer.enabled = false;

        _timer1.GetComponent<tk2dSprite>().spriteId = _timer1.GetComponent<tk2dSprite>().GetSpriteIdByName("timer_bleu_1");
        _timer2.GetComponent<tk2dSprite>().spriteId = _timer2.GetComponent<tk2dSprite>().GetSpriteIdByName("timer_rouge_1");

        if (RunTimeData.NetworkGame || RunTimeData.FakeIA)
        {
            if (_playerTurn)
                _timer1.renderer.enabled = true;
            else
                _timer2.renderer.enabled = true;
        }
        else
        {
            // Untimed modes show frame 8 once, and it never changes because turnOver returns
            // before modifySprite.
            Transform timer = (_playerTurn ? _timer1 : _timer2);
            timer.renderer.enabled = true;
            timer.GetComponent<tk2dSprite>().spriteId = timer.GetComponent<tk2dSprite>().GetSpriteIdByName("timer_" + (_playerTurn ? "bleu" : "rouge") + "_8");
        }
    }

    public float getNextTime()
    {
        return _delta;
    }

    public bool turnOver()
    {
        if (!RunTimeData.NetworkGame && !RunTimeData.FakeIA)
            return false;

        _delta = Time.deltaTime;
        // init does not clear this total; only played() resets it, so callers must call played at
        // each turn change.
        _stackTime += _delta;

        modifySprite();

        if (_stackTime >= _timeToNextPlayer)
            return true;
        return false;
    }

    public void played()
    {
        _stackTime = 0;
    }

#endregion

#region private method

    void modifySprite()
    {
        // The cast applies before the division, so 13.7 s gives 13/4+1 = 4. The frame advances
        // every 4 seconds, and frames from 9 up (32 s or more) are skipped.
        int val = (int)_stackTime / 4 + 1;

        if (val != _last && val < 9)
        {
            if (_playerTurn)
                _timer1.GetComponent<tk2dSprite>().spriteId = _timer1.GetComponent<tk2dSprite>().GetSpriteIdByName("timer_bleu_" + val.ToString());
            else
                _timer2.GetComponent<tk2dSprite>().spriteId = _timer2.GetComponent<tk2dSprite>().GetSpriteIdByName("timer_rouge_" + val.ToString());
        }
    }

#endregion

}
