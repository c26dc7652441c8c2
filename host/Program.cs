// The start: does only the Unity player's part. It creates the boot GameObject with
// RalraTo.GameEntrance and runs frames in real time until Application.Quit or the frame count
// given as the first argument. GAME_DATA names the game's data folder (default ./GameData).
using System.Threading;
using UnityEngine;

int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
Debug.Log("Data folder: " + Application.DataRoot);
GameObject boot = new GameObject("GameEntrance");
boot.AddComponent<RalraTo.GameEntrance>();
boot.AddComponent<RalraTo.SDK.SDKManager>(); // the boot scene's SDK object, kept with the entrance
new GameObject("UI_Root_Pre").AddComponent<PreHotView>(); // the boot scene's start-up view
var clock = System.Diagnostics.Stopwatch.StartNew();
for (int i = 0; i < frames && !Application.quitting; i++)
{
    Player.Frame();
    int wait = (int)((i + 1) * Player.Step * 1000 - clock.ElapsedMilliseconds);
    if (wait > 0) Thread.Sleep(wait);
}
