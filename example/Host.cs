// Plays Unity's part around the scripts: starts the player on "Menu", taps as a person would (the handler that a
// button's onClick calls, with its one argument), presses keys, lets game time pass, and lists what the screen shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Start(int width, int height, string mediaUrl)
    {
        UnityEngine.Screen.SetResolution(width, height, true);
        Scenes.mediaUrl = mediaUrl;
        Player.buildScene = Scenes.Build;
        SceneManager.LoadScene("Menu");
        Settle();
    }

    // One line: "NAME Component.Method [ARGUMENT]", "key Escape" or "wait SECONDS".
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 3);
        if (words[0] == "wait")
        {
            for (float end = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture); Time.time < end;) Player.Frame();
            return;
        }
        if (words[0] == "key")
        {
            Input.PressKey(Enum.Parse<KeyCode>(words[1]));
            Player.Frame();
        }
        else if (words.Length > 1) Tap(words[0], words[1], words.Length > 2 ? words[2] : "");
        Settle();
    }

    static void Tap(string name, string handler, string argument)
    {
        GameObject tapped = Find(name);
        string[] parts = handler.Split('.');
        Type type = typeof(MenuManager).Assembly.GetType(parts[0]);
        MethodInfo method = type?.GetMethod(parts[1]);
        if (tapped == null || method == null)
        {
            Console.WriteLine("No " + (tapped == null ? "object " + name : "handler " + handler));
            return;
        }
        // The handler's component on the tapped object or a parent of it, else the scene's.
        Component target = null;
        for (Transform t = tapped.transform; target == null && t != null; t = t.parent) target = t.gameObject.GetComponent(type);
        foreach (GameObject go in Player.objects) target = target ?? go.GetComponent(type);
        List<object> args = new List<object>();
        foreach (ParameterInfo parameter in method.GetParameters())
        {
            Type p = parameter.ParameterType;
            args.Add(p == typeof(GameObject) ? Find(argument)
                : p == typeof(Button) ? Find(argument).GetComponent<Button>()
                : Convert.ChangeType(argument, p, CultureInfo.InvariantCulture));
        }
        EventSystem.current.SetSelectedGameObject(tapped);
        try { method.Invoke(target, args.ToArray()); }
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
    }

    // An object of the scene by name, an active one first.
    static GameObject Find(string name) =>
        GameObject.Find(name) ?? Player.objects.Find(o => o.name == name);

    // Runs frames for a second of game time, then on until coroutines and Invoke timers are done (at most 30 s).
    static void Settle()
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (float end = Time.time + 1; (Time.time < end || Player.busy) && clock.Elapsed.TotalSeconds < 30;)
        {
            Player.Frame();
            if (Time.time >= end) Thread.Sleep(1);
        }
    }

    // Each active object's Text (with its colour unless black), each enabled Image that is not white, and the bools
    // set on each Animator, in the order of the hierarchy.
    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Player.objects)
            if (go.transform.parent == null) Show(go, "", lines);
        return lines;
    }

    static void Show(GameObject go, string path, List<string> lines)
    {
        if (!go.activeSelf) return;
        path += go.name;
        Text text = go.GetComponent<Text>();
        if (text != null && text.text != "") lines.Add(path + ": " + text.text + (text.color.Equals(Color.black) ? "" : " " + text.color));
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && !image.color.Equals(Color.white)) lines.Add(path + " " + image.color);
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
            foreach (KeyValuePair<string, bool> parameter in animator.parameters)
                if (parameter.Value) lines.Add(path + " [" + parameter.Key + "]");
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, path + "/", lines);
    }
}
