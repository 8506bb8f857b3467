/*
 * Level record read from JSON; its Name, spaces dropped and upper-cased, is the puzzle answer.
 */
using System;

[Serializable]
public class CLevel
{
	public string Name;
	public string Wiki;
	public string WikiText;
	public string Itunes;
}
