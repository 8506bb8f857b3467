// Stands in for Prime31's AdMob Android plug-in: createNativeBanner prints the banner and keeps it.
using System;
using System.Collections.Generic;

public enum AdMobAdPlacement { Centered }

namespace Prime31
{
	public static class AdMobAndroid
	{
		public static readonly List<string> Banners = new List<string>();

		public static void createNativeBanner(string adUnitId, int width, int height, AdMobAdPlacement placement)
		{
			string banner = adUnitId + " " + width + "x" + height + " " + placement;
			Banners.Add(banner);
			Console.WriteLine("Ad: native banner " + banner);
		}
	}
}
