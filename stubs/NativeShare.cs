// Stand-in for the native share plug-in: it prints the text it would share with the screenshot.
using System;

public class NativeShare {
	public static readonly NativeShare Instance = new NativeShare();

	public void ShareScreenshotWithText(string text) { Console.WriteLine("Share: " + text); }
}
