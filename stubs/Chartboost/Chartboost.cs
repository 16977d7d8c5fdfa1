// Stands in for the Chartboost ads SDK (ChartboostSDK.Chartboost, CBLocation): shows nothing, logs to stderr.
using System;

namespace ChartboostSDK
{
    /// <summary>A named place in the game where an ad may be shown.</summary>
    public sealed class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");

        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location)
        {
            Console.Error.WriteLine("Chartboost: showInterstitial " + location);
        }
    }
}
