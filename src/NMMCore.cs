/*
 * Shared static menu values; Speed is the base scroll rate that the scrolling scripts multiply by
 * Time.deltaTime.
 */
using UnityEngine;

public class NMMCore
{
	public static bool Init = false;
	public static float Speed = 400;
}
