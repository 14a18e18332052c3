// Stand-in for the Chartboost ad SDK: it prints each ad it is asked to show; a shown rewarded
// video is watched to its end.
using System;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost {
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static bool hasMoreApps(CBLocation location) { return true; }
		public static void showMoreApps(CBLocation location) { Console.WriteLine("Chartboost: more apps at " + location); }
		public static void showInterstitial(CBLocation location) { Console.WriteLine("Chartboost: interstitial at " + location); }

		public static void showRewardedVideo(CBLocation location) {
			Console.WriteLine("Chartboost: rewarded video at " + location);
			didCompleteRewardedVideo?.Invoke(location, 1);
		}

		/// <summary>A new start forgets the earlier scenes' subscribers.</summary>
		internal static void Reset() { didCompleteRewardedVideo = null; }
	}
}
