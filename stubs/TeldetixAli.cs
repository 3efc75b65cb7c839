// Stand-in for the ad banner plug-in: it shows and hides a banner, printed as a line, and nothing more.
using UnityEngine;

public class TeldetixAli
{
    public enum TeldetixAdPostion { top, Bottom }

    public static void ShowAddBanner(TeldetixAdPostion position)
    {
        Engine.Print("banner " + position.ToString().ToLowerInvariant());
    }

    public static void HideAddBanner()
    {
        Engine.Print("banner hidden");
    }
}
