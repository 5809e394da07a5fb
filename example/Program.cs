using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StandIns;

// The start: builds the scene as the engine would load it, then does what two players do in the
// menu (offline split screen) and runs the frames until the clock reaches 04:00 and the dad wins.
public static class Program
{
    public static void Main()
    {
        var s = Scene.Build();
        Host.Step();
        s.net.PhotonOfflineMode();
        s.net.CreateOfflineGame();
        s.gsc.ChooseChores();
        Console.WriteLine("Chores:");
        foreach (var t in s.gsc.textObj) Console.WriteLine("  " + t.text);
        var clock = GameObject.Find("DigitalClock").GetComponent<Text>();
        var texts = new[] { "CenterBig", "CenterSmall", "CenterSmaller", "ActionText" }.Select(n => GameObject.Find(n).GetComponent<Text>()).ToArray();
        var shown = new string[texts.Length];
        string hour = "";
        while (!s.gsc.gameOver && Time.time < 300)
        {
            Host.Step(0.05f);
            if (clock.text.EndsWith(":00") && clock.text != hour) Console.WriteLine("Clock: " + (hour = clock.text));
            for (int i = 0; i < texts.Length; i++)
                if (texts[i].text != shown[i] && (shown[i] = texts[i].text) != "") Console.WriteLine(texts[i].name + ": " + shown[i]);
        }
        var menu = s.inGameMenu.menus.FirstOrDefault(m => m.activeSelf);
        Console.WriteLine("Menu: " + (menu ? menu.name : "none") + (menu == s.inGameMenu.menus[1] ? " (the dad wins)" : ""));
        Console.WriteLine(Host.Errors.Count == 0 ? "No errors logged." : "Errors logged:\n" + string.Join("\n", Host.Errors));
    }
}
