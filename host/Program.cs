// The console host: plays the Unity player's part for GameStart, reading commands one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Awake runs inside AddComponent but Start only runs on the first Engine.Frame, so userId is set
// before Start reads it; it is the first command-line argument, or "u1" when there is none.
new GameObject("GameStart").AddComponent<GameStart>().userId = args.Length > 0 ? args[0] : "u1";
// One second of frames lets GameStart's Start run and open the main menu before the first command
// is read.
Wait(1);
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // GetUI only finds open UIs, so an unopened or misspelled name gives null. For commands like
    // "wait 2" the second word is looked up and simply gives null.
    var ui = words.Length > 1 ? UIManager.Instance.GetUI(words[1]) : null;
    switch (words.FirstOrDefault())
    {
        case "wait":
            Wait(float.Parse(words[1]));
            break;
        case "key":
            // The key counts as released for exactly this one 0.1 s frame. Enum.Parse throws on a
            // name KeyCode lacks.
            Engine.Frame(0.1f, Enum.Parse<KeyCode>(words[1]));
            break;
        case "press":
            // Calls a public parameterless method by name, e.g. "press WarnningUI
            // OnPressOkHandler", then runs one frame so Update can react.
            ui.GetType().GetMethod(words[2]).Invoke(ui, null);
            Engine.Frame(0.1f);
            break;
        case "drag":
            Drag(ui, float.Parse(words[2]));
            break;
        case "show":
            // Only root objects named after an open UI are printed; component UIs parented inside
            // them appear through Show's recursion.
            foreach (var root in Engine.Roots.Where(root => UIManager.Instance.GetUI(root.name) != null))
                Show(root.GetComponent<BaseUI>(), "");
            break;
    }
}
Engine.Quit();

static void Wait(float seconds)
{
    // Starting at 0.01 makes a whole number of 0.1 s frames cover the time: Wait(1) steps 0.01,
    // 0.11 … 0.91, which is 10 frames, and Wait(0.3) gives 3.
    for (var waited = 0.01f; waited < seconds; waited += 0.1f)
        Engine.Frame(0.1f);
}

// Takes the first public field whose declared type is exactly T, and throws if there is none. This
// is how Drag finds the content Transform, the scroll view and the centring component.
static T Field<T>(BaseUI ui) => (T)ui.GetType().GetFields().First(field => field.FieldType == typeof(T)).GetValue(ui);

// As a finger: holds the scroll view, moves its content to x, lets go centred on the nearest child.
static void Drag(BaseUI ui, float x)
{
    var content = Field<Transform>(ui);
    // The dragging flag stays set for exactly one frame, then clears before the snap.
    Field<UIScrollView>(ui).isDragging = true;
    content.localPosition = new Vector3(x, 0, 0);
    Engine.Frame(0.1f);
    Field<UIScrollView>(ui).isDragging = false;
    // Picks the child whose local x best cancels the content offset. With children at 0, 1485 and
    // 2970 and x = -1600, the distances are 1600, 115 and 1370, so the child at 1485 wins and the
    // content snaps to -1485.
    var nearest = Enumerable.Range(0, content.childCount).Select(content.GetChild).MinBy(child => Math.Abs(x + child.localPosition.x));
    content.localPosition = new Vector3(-nearest.localPosition.x, 0, 0);
    Field<UICenterOnChild>(ui).centeredObject = nearest.gameObject;
    Engine.Frame(0.1f);
}

// Prints the UI and its widgets; UIs under a Transform field are shown below it.
static void Show(BaseUI ui, string indent)
{
    Console.WriteLine(indent + ui.gameObject.name);
    foreach (var field in ui.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
    {
        var value = field.GetValue(ui);
        // Only fields holding a GameObject or a Component are printed; null and other values are
        // skipped.
        var gameObject = value as GameObject ?? (value as Component)?.gameObject;
        if (gameObject == null)
            continue;
        var text = value switch
        {
            UILabel label => label.text,
            UISprite sprite => sprite.spriteName,
            UITexture texture => texture.mainTexture?.name,
            UIProgressBar bar => bar.value.ToString("0.##"),
            UIButton button => button.enabled ? "enabled" : "disabled",
            _ => ""
        };
        // "(hidden)" reflects only that widget's own activeSelf, not its parents'.
        Console.WriteLine(indent + "  " + field.Name + ": " + text + (gameObject.activeSelf ? "" : " (hidden)"));
        // Only Transform-typed fields recurse: each child carrying a BaseUI is printed four spaces
        // further in.
        for (var i = 0; value is Transform transform && i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.GetComponent<BaseUI>() is BaseUI child)
                Show(child, indent + "    ");
    }
}
