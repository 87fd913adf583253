/*
 * Declares a nested enum listing three language values: JP, EN, FR.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class Locale
{
	public enum eLang
	{
		JP,
		EN,
		FR
	}
}
