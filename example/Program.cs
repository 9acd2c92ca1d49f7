/*
 * Drives the game from typed commands instead of touch input. It points the persistent data path
 * at a directory (the first argument, or "save"), builds the scene with GameScene.Load and runs
 * one frame. It then prints the visible UI and the game's variables. Each later line is echoed and
 * run through Execute, which looks up a type and method by reflection and calls it with the
 * remaining words converted to its parameter types. One more frame then runs and the state is
 * printed again. A failing command is logged and the loop goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the start, runs frames, and takes typed lines from standard input (see
/// the README).
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        string dataDir = args.Length > 0 ? args[0] : "save";
        Directory.CreateDirectory(dataDir);
        // Set before the scene is built, so anything loaded on the first frame already sees the
        // chosen directory.
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Application.isEditor = true;

        GameScene.Load();
        // Activating the scene ran only Awake, so this frame runs Start: GameLogic.Start loads
        // settings and opens the main menu before the first print.
        EngineLoop.Run(1);
        Print();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse. A blank line is skipped without running a frame or
            // printing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }

            Console.WriteLine("> " + line.Trim());

            try
            {
                Execute(words);
            }
            catch (Exception e)
            {
                // Method.Invoke wraps an exception thrown by the called method in
                // TargetInvocationException; unwrapping logs the method's own error.
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }

            // Runs even after a failed command, so coroutines and Update calls started by the
            // command advance before the print.
            EngineLoop.Run(1);
            Print();
        }
    }

    /// <summary>
    /// "wait SECONDS", or "Type.Method arg..." / "Type#N.Method arg..." on the first (N-th) active
    /// component of the type, or its static method.
    /// </summary>
    static void Execute(string[] words)
    {
        if (words[0] == "wait")
        {
            // Invariant culture, so "0.5" parses the same under any locale; the engine then
            // advances that many seconds.
            EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }

        // The last dot separates the method, so a namespaced name such as "Namespace.Type.Method"
        // keeps "Namespace.Type" as the type.
        int dot = words[0].LastIndexOf('.');
        string typeName = words[0].Substring(0, dot);
        string methodName = words[0].Substring(dot + 1);
        int index = -1;

        if (typeName.Contains('#'))
        {
            // "GameOver#1.Open" gives type "GameOver" with index 1; without '#', index stays -1
            // and Find picks the first.
            index = int.Parse(typeName.Substring(typeName.IndexOf('#') + 1));
            typeName = typeName.Substring(0, typeName.IndexOf('#'));
        }

        // Looks only in the game's assembly; with throwOnError true an unknown name throws instead
        // of returning null.
        Type type = typeof(GameScene).Assembly.GetType(typeName, true);
        string[] values = words.Skip(1).ToArray();

        // Overloads are tried in turn; the first whose parameters accept all the words is called,
        // and the rest are ignored.
        foreach (MethodInfo method in type.GetMethods().Where(m => m.Name == methodName))
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments;

            if (values.Length > parameters.Length)
            {
                continue;
            }

            try
            {
                // Missing trailing words take the parameter's default, so "MenuScreen.Open" calls
                // Open(true, true). A missing required value or a failed conversion throws here,
                // and the catch moves on to the next overload.
                arguments = parameters.Select((p, i) => i < values.Length ? Convert(values[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : throw new ArgumentException("missing " + p.Name)).ToArray();
            }
            catch (Exception)
            {
                continue;
            }

            object target = method.IsStatic ? null : Find(type, index);
            object result = method.Invoke(target, arguments);

            // Calling an IEnumerator method only creates the iterator; starting it on the target
            // component makes its body run over the next frames.
            if (result is IEnumerator routine)
            {
                ((MonoBehaviour)target).StartCoroutine(routine);
            }
            return;
        }

        // Reached when no overload matched the word count and types.
        throw new MissingMethodException(typeName, methodName);
    }

    /// <summary>
    /// A button may point at a hidden screen: without an index, the first one in the scene serves
    /// when none is active.
    /// </summary>
    static object Find(Type type, int index)
    {
        // Without the include-inactive flag only active objects are returned.
        UnityEngine.Object[] active = UnityEngine.Object.FindObjectsOfType(type);

        if (index < 0)
        {
            // Only the no-index form falls back to inactive objects; an explicit index counts
            // active ones only and throws if out of range.
            return active.FirstOrDefault() ?? UnityEngine.Object.FindObjectsOfType(type, true).First();
        }

        return active[index];
    }

    static object Convert(string value, Type type)
    {
        // Enum names match case-insensitively, so "legendary" gives CarRarity.Legendary; other
        // types use ChangeType with invariant culture.
        return type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void Print()
    {
        Console.WriteLine("screens: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<MenuScreen>().Select(screen => screen.name)));

        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  " + PathOf(text.transform) + ": " + text.text);
        }

        CarListObject[] cards = UnityEngine.Object.FindObjectsOfType<CarListObject>();
        // Cards are numbered in FindObjectsOfType order, the same order Find indexes, so
        // "CarListObject#2.X" targets the card printed as #2.
        Console.WriteLine("cards: " + string.Join(", ", cards.Select((card, i) => "#" + i + " " + (card.GetName() == "" ? "empty" : card.GetName() + " " + card.GetRarity()))));

        Console.WriteLine("state: " + GameLogic.gameState + ", time scale " + Time.timeScale + ", level " + Var.currentLevel + " (" + The.world.currentEnvironment.levelName + "), stars " + Var.stars + ", score " + Var.score);
        Console.WriteLine("unlocked: " + string.Join(", ", Var.unlockedCars.Select(car => car.carName + " x" + car.carsOwned)));
        Console.WriteLine("selected: " + string.Join(", ", Var.selectedCars.Select(car => car.carName)));
        Console.WriteLine();
    }

    static string PathOf(Transform transform)
    {
        // Recurses to the root, giving paths such as "UI/GameOver/Score".
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}
