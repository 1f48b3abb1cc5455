/*
 * Turns the assembly version into a build timestamp using the .NET auto-increment scheme, where
 * Build counts days and Revision counts two-second steps from a fixed base date.
 */
using System.Reflection;
using System;
using UnityEngine;

public class BuildDate : MonoBehaviour
{
	[Tooltip("Date/time format.")]
	public string format = "g";
																								
	void Start()
	{
	}

	public static Version Version()
	{
		return Assembly.GetExecutingAssembly().GetName().Version;
	}
	 
	public static DateTime Date()
	{
		Version version = Version();
		System.DateTime dateTime = new System.DateTime(2000, 1, 1, 0, 0, 0);
		// For example, Build 3 and Revision 100 add 3 days and 200 seconds to the base.
		System.TimeSpan timeSpan = new System.TimeSpan(version.Build, 0, 0, version.Revision * 2);
		return dateTime.Add(timeSpan);
	}
	
	/// <summary>
	/// A null format gives DateTime's default string; the format field is not read here.
	/// </summary>
	public static string ToString(string format = null)
	{
		return Date().ToString(format);
	}
}
