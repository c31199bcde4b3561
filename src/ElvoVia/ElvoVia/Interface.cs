/*
 * Declares platform service contracts for interstitial ads, forcing screen orientation, reading a
 * version string, and loading ads.
 */
using System;
namespace ElvoVia
{
    public interface IAdInterstitial
    {

        void ShowAd();
    }


    public interface IOrientation
    {
        void Forcelandscape();
        void Forcepotrait();

    }

    public interface IScreen
    {
        string Version { get; }
    }

    interface myInterface
    {
        bool LoadAd();
    }
}
