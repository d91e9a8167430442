/*
 * Holds one serializable dialog line: text, a time value and a start event.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public struct DialogLine
{
	public string text;
	public float time;
	public UnityEvent onLineStart;
}
