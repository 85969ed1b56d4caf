/*
 * Start is overridden with an empty body, so the base Button Start never runs.
 */
using UnityEngine;

public class TokenButton : Button
{
    private bool _init;
    
    static bool waitingForRespond = false;
	    
    protected override void Start()
    {
    }
    
}
