// The start: does Unity's part for the game. It registers the scene builder as scene 0, loads it and
// plays the commands read from standard input, one a line, as the touch screen and the player would:
//   wait S | tap NAME | type NAME TEXT | stick left|right DX DY | release left|right
//   key escape | pause | notify TEXT | open | screen
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

Host.RegisterScenes(SceneBuilder.Build);
SceneManager.LoadScene(0);
Host.Frame();

string line;

while (!Host.quitting && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line);
    switch (words[0])
    {
        case "wait": Host.Run(Number(words[1])); break;
        case "tap": Tap(words[1]); break;
        case "type": Type(words[1], string.Join(' ', words.Skip(2))); break;
        case "stick": TouchScreen.Stick(words[1] == "left", Number(words[2]), Number(words[3])); break;
        case "release": TouchScreen.Release(words[1] == "left"); break;
        case "key": Host.PressKey(KeyCode.Escape); Host.Frame(); break;
        case "pause": Host.Pause(true); Host.Pause(false); break;
        case "notify": OneSignal.Deliver(string.Join(' ', words.Skip(1))); break;
        case "open": OneSignal.Open(); break;
        case "screen": PrintScreen(); break;
        default: Console.WriteLine("unknown command: " + words[0]); break;
    }
}

static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

// A person sees an object only when it and its parents are active, on the shown screen, not faded
// out, and, inside the rate popup, while the popup is shown.
static bool ShownHere(Transform t) =>
    t.gameObject.activeSelf
    && (t.GetComponent<CanvasGroup>() is not CanvasGroup group || group.alpha > 0)
    && (t.GetComponent<UIScreen>() is not UIScreen screen || screen.isSelected)
    && (t.GetComponent<RatePopup>() is not RatePopup popup || popup.popupAnim.state == "Show");

static bool Shown(Transform t) => t == null || (ShownHere(t) && Shown(t.parent));

static void Type(string name, string text)
{
    if (SceneBuilder.inputs.TryGetValue(name, out var input)) input.text = text;
    else Console.WriteLine("no input field " + name);
}

static void Tap(string name)
{
    if (!SceneBuilder.buttons.TryGetValue(name, out var button)) Console.WriteLine("no button " + name);
    else if (!Shown(button.transform)) Console.WriteLine(name + " is not shown");
    else Host.Frame(button.onClick.Invoke);
}

static void PrintScreen()
{
    Console.WriteLine("screen: " + UIScreenController.instance.current);
    PrintTexts(SceneBuilder.canvas);
    PlayerFleet fleet = GameManager.instance.playerFleet;
    Console.WriteLine("player: " + fleet.namePlate.text + " " + fleet.scorePlate.text + (GameManager.instance.isPlayerDead ? " (dead)" : ", ships " + fleet.fh.shipsList.Count));
    foreach (string label in Host.labels) Console.WriteLine("label: " + label);
}

static void PrintTexts(Transform t)
{
    if (!ShownHere(t)) return;
    TextMeshProUGUI text = t.GetComponent<TextMeshProUGUI>();
    if (text != null && text.text != "") Console.WriteLine("  " + t.gameObject.name + ": " + text.text);
    if (t.GetComponent<UnityEngine.UI.InputField>() is UnityEngine.UI.InputField input) Console.WriteLine("  " + t.gameObject.name + ": [" + input.text + "]");
    for (int i = 0; i < t.childCount; i++) PrintTexts(t.GetChild(i));
}
