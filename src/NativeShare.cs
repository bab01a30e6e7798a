using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the record photo. Nothing is drawn here, so a shot is a blank texture of the share size.
/// </summary>
public class NativeShare
{
	private static NativeShare g_instance;

	private Texture2D screenshot;
	private Texture2D prepared;

	public static NativeShare GetInstance ()
	{
		if (g_instance == null) {
			g_instance = new NativeShare ();
		}
		return g_instance;
	}

	public void DoScreenshot (List<Camera> cameras)
	{
		screenshot = new Texture2D (Constants.SHARE_IMAGE_WIDTH, Constants.SHARE_IMAGE_HEIGHT);
	}

	/// <summary>
	/// Makes the last shot the one GetScreenshotTexture returns.
	/// </summary>
	public void PrepareScreenshotTexture ()
	{
		if (screenshot == null) {
			DoScreenshot (new List<Camera> ());
		}
		prepared = screenshot;
	}

	public Texture2D GetScreenshotTexture ()
	{
		if (prepared == null) {
			PrepareScreenshotTexture ();
		}
		return prepared;
	}
}
