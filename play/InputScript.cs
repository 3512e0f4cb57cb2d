// The input file of the start: lines `<seconds> <command> <args>` that play the stand-in devices and stand in
// for what a scene's UnityEvents, animations, menu framework or FSMs would call. Unknown commands and malformed
// lines are reported, not ignored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TiltFive;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// Holds the parsed script. Only Parse fills it: every line that is not blank or a comment
    /// lands in exactly one of the two lists.
    /// </summary>
    public class InputScript
    {
        /// <summary>
        /// After Parse these are ordered by time, and by source line when times tie, so commands in
        /// the same second apply in file order.
        /// </summary>
        public readonly List<Command> Commands = new List<Command>();
        /// <summary>
        /// Each entry reads "line N: reason: text". N counts every raw line, blanks and comments
        /// included, so it matches the file.
        /// </summary>
        public readonly List<string> Problems = new List<string>();
        /// <summary>
        /// DefaultRun applies only when no command survives parsing. AfterLastCommand is added to
        /// the latest command time.
        /// </summary>
        public const float DefaultRun = 30f, AfterLastCommand = 10f;

        /// <summary>A `quit` ends the run; otherwise it ends a while after the last command.</summary>
        public float EndTime
        {
            get
            {
                // Commands are already sorted, so this finds the earliest quit. With commands at 2
                // and 40 and a quit at 5, the run ends at 5.
                var quit = Commands.FirstOrDefault(c => c.Name == "quit");
                if (quit != null) return quit.Time;
                // With commands at 1.5 and 12 and no quit, the run ends at 12 + 10 = 22 seconds.
                // An empty script runs 30.
                return Commands.Count == 0 ? DefaultRun : Commands.Max(c => c.Time) + AfterLastCommand;
            }
        }

        public static InputScript Parse(IEnumerable<string> lines)
        {
            var script = new InputScript();
            // Incremented before any skipping, so problem messages name the line in the file and
            // not the command's position in the list.
            int lineNumber = 0;
            foreach (var raw in lines)
            {
                lineNumber++;
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Passing null as the separator splits at any whitespace. RemoveEmptyEntries
                // collapses runs of spaces or tabs, so "2   key  A down" gives four parts.
                var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // The time is parsed with the invariant culture, so "1.5" reads the same under
                // every locale. A negative time, or a line without a command name, is reported as
                // malformed.
                if (parts.Length < 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var time) || time < 0)
                {
                    script.Problems.Add("line " + lineNumber + ": malformed: " + line);
                    continue;
                }
                // Args excludes the time and the name. "3 wand 2 stick 0.5 -1" gives Args
                // ["2","stick","0.5","-1"]. Line is kept as the sort's tie-break.
                var cmd = new Command { Time = time, Name = parts[1], Args = parts.Skip(2).ToArray(), Line = lineNumber };
                // Check validates the exact argument shape that Apply later indexes into. Apply
                // re-parses without testing results, so only checked commands may reach it.
                var error = cmd.Check();
                if (error != null) script.Problems.Add("line " + lineNumber + ": " + error + ": " + line);
                else script.Commands.Add(cmd);
            }
            // List.Sort is not stable, so without the line comparison two commands at the same
            // time could apply in either order.
            script.Commands.Sort((a, b) => a.Time != b.Time ? a.Time.CompareTo(b.Time) : a.Line.CompareTo(b.Line));
            return script;
        }

        public class Command
        {
            public float Time;
            public string Name;
            public string[] Args;
            public int Line;

            /// <summary>
            /// The one float parse used by Check, Apply and Convert: invariant culture, exponent
            /// and sign allowed.
            /// </summary>
            private static bool Num(string s, out float v) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v); }
            /// <summary>
            /// Only the texts 1 to 4 succeed. The assignment inside the condition stores the cast,
            /// so p stays None on any failure.
            /// </summary>
            private static bool Player(string s, out PlayerIndex p) { p = PlayerIndex.None; return int.TryParse(s, out var i) && i >= 1 && i <= 4 && (p = (PlayerIndex)i) != PlayerIndex.None; }
            /// <summary>
            /// True when Args holds count numbers starting at index from. For "pose 1 0 1.5 2",
            /// Nums(1, 3) checks "0", "1.5" and "2"; too few args fail before any parse.
            /// </summary>
            private bool Nums(int from, int count) { if (Args.Length < from + count) return false; for (int i = from; i < from + count; i++) if (!Num(Args[i], out _)) return false; return true; }

            /// <summary>Returns what is wrong with the command, or null.</summary>
            public string Check()
            {
                // Returning null means valid. Every other result becomes a problem line, and the
                // command is dropped.
                switch (Name)
                {
                    case "key": return Args.Length == 2 && (Args[1] == "down" || Args[1] == "up") ? null : "expected: key <KeyCode> down|up";
                    case "wand":
                        if (Args.Length < 3 || !Player(Args[0], out _)) return "expected: wand <player 1-4> trigger|stick|button ...";
                        switch (Args[1])
                        {
                            case "trigger": return Args.Length == 3 && Nums(2, 1) ? null : "expected: wand <p> trigger <0..1>";
                            case "stick": return Args.Length == 4 && Nums(2, 2) ? null : "expected: wand <p> stick <x> <y>";
                            case "button": return Args.Length == 4 && Host.TryParseButton(Args[2], out _) && (Args[3] == "down" || Args[3] == "up") ? null : "expected: wand <p> button <name> down|up";
                            default: return "unknown wand command '" + Args[1] + "'";
                        }
                    case "connect": case "disconnect": return Args.Length == 1 && Player(Args[0], out _) ? null : "expected: " + Name + " <player 1-4>";
                    // Four args mean a player and a position. Seven add Euler angles. Nums(1,
                    // Length - 1) checks every argument after the player.
                    case "pose": case "wandpose": return (Args.Length == 4 || Args.Length == 7) && Player(Args[0], out _) && Nums(1, Args.Length - 1) ? null : "expected: " + Name + " <p> <x> <y> <z> [<pitch> <yaw> <roll>]";
                    // Only the count is checked here. Whether the object and method exist is found
                    // out when the command applies, and CallOn reports it then.
                    case "call": return Args.Length >= 2 ? null : "expected: call <ObjectName> <Method> [args]";
                    case "dump": return Args.Length <= 1 ? null : "expected: dump [ObjectName]";
                    case "quit": return Args.Length == 0 ? null : "expected: quit";
                    default: return "unknown command '" + Name + "'";
                }
            }

            public void Apply(TextWriter output)
            {
                // Relies on Check having passed: the out values of Player, Num and TryParseButton
                // are used without looking at their results.
                switch (Name)
                {
                    // Args[0] goes as text to UnityEngine.Input.SetKey. "down" presses the key;
                    // anything else (Check allows only "up") releases it.
                    case "key": UnityEngine.Input.SetKey(Args[0], Args[1] == "down"); break;
                    case "connect": Player(Args[0], out var cp); Host.Connect(cp); break;
                    case "disconnect": Player(Args[0], out var dp); Host.Disconnect(dp); break;
                    case "wand":
                        Player(Args[0], out var wp);
                        if (Args[1] == "trigger") { Num(Args[2], out var v); Host.SetTrigger(wp, v); }
                        else if (Args[1] == "stick") { Num(Args[2], out var x); Num(Args[3], out var y); Host.SetStick(wp, new Vector2(x, y)); }
                        else { Host.TryParseButton(Args[2], out var b); Host.SetButton(wp, b, Args[3] == "down"); }
                        break;
                    case "pose":
                    case "wandpose":
                        Player(Args[0], out var pp);
                        var pos = new Vector3(FloatArg(1), FloatArg(2), FloatArg(3));
                        // Without angles the rotation is identity. Pitch, yaw and roll are the x,
                        // y and z Euler degrees.
                        var rot = Args.Length == 7 ? Quaternion.Euler(FloatArg(4), FloatArg(5), FloatArg(6)) : Quaternion.identity;
                        // wandpose always moves the right-hand controller of the player.
                        if (Name == "pose") Host.SetGlassesPose(pp, pos, rot); else Host.SetWandPose(pp, ControllerIndex.Right, pos, rot);
                        break;
                    // The rest is rejoined with single spaces so CallOn can split again while
                    // honouring quotes. Runs of spaces inside a quoted argument therefore come
                    // back as one.
                    case "call": CallOn(Args[0], Args[1], string.Join(" ", Args.Skip(2))); break;
                    // A bare dump passes null to Dump.Print.
                    case "dump": Dump.Print(Args.Length > 0 ? Args[0] : null); break;
                    case "quit": Application.Quit(); break;
                }
            }

            private float FloatArg(int i) { Num(Args[i], out var v); return v; }

            /// <summary>
            /// Among all live objects with that name, an active one is preferred, then any inactive
            /// one. Null when none match.
            /// </summary>
            private static GameObject Named(string name)
            {
                var all = Dump.LiveObjects().Where(g => g.name == name).ToList();
                return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
            }

            /// <summary>Calls the method on each behaviour of the object that has it, with the arguments (split at spaces
            /// outside "quotes") converted to its parameters; no argument, or one that fits no parameter, goes as a
            /// message does (EngineLoop.Call).</summary>
            private static void CallOn(string objectName, string method, string argText)
            {
                // Each match is either a quoted run, which gives its inner text, or a
                // whitespace-free token. `"Big Crate" 3` gives ["Big Crate", "3"].
                var args = Regex.Matches(argText, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
                var go = Named(objectName);
                // An unknown object is printed and skipped, not thrown, so the rest of the script
                // still runs.
                if (go == null) { EngineLoop.Print("call: no object named '" + objectName + "'"); return; }
                bool any = false;
                // Only Behaviour components are tried. Invoke's typed reflection call comes first;
                // because of ||, the EngineLoop.Call fallbacks run only if it found nothing. With
                // no args the method is called bare; with one arg it gets Loose's value. |= keeps
                // looping, so a method present on several behaviours runs on each.
                foreach (var c in go.GetComponents<Component>())
                    if (c is Behaviour) any |= Invoke(c, method, args) || args.Length == 0 && EngineLoop.Call(c, method) || args.Length == 1 && EngineLoop.Call(c, method, Loose(args[0]));
                // Reached only when no behaviour took the call by any route.
                if (!any) EngineLoop.Print("call: '" + objectName + "' has no method " + method + (args.Length > 0 ? " taking " + string.Join(" ", args) : ""));
            }

            /// <summary>
            /// Tries int, then float, then bool, else keeps the text. "3" gives int 3, "0.5" gives
            /// float 0.5, "true" gives a bool, "abc" stays a string.
            /// </summary>
            private static object Loose(string arg) { return int.TryParse(arg, out var i) ? i : Num(arg, out var f) ? f : bool.TryParse(arg, out var b) ? b : arg; }

            /// <summary>Calls the first method of that name whose parameters the arguments convert to, as a message is
            /// called (a coroutine is started, an exception logged), and prints what it returns.</summary>
            private static bool Invoke(Component c, string method, string[] args)
            {
                // Walks from the runtime type up to, but not including, object. DeclaredOnly at
                // each level reaches private methods of base classes and finds a derived
                // declaration before a base one.
                for (var t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var ps = m.GetParameters();
                        // Only non-generic methods with this name and exactly as many parameters
                        // as arguments are tried. Same-count overloads are tried in the order
                        // GetMethods returns them.
                        if (m.Name != method || m.IsGenericMethodDefinition || ps.Length != args.Length) continue;
                        var values = new object[args.Length];
                        int n = 0;
                        while (n < args.Length && Convert(args[n], ps[n].ParameterType, out values[n])) n++;
                        if (n < args.Length) continue;
                        object result;
                        // Reflection wraps exceptions from the method. The inner one is logged,
                        // and the call still counts as handled so no "has no method" line follows.
                        try { result = m.Invoke(c, values); }
                        catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return true; }
                        // An IEnumerator result is started as a coroutine on the same
                        // MonoBehaviour instead of being printed. Other non-void results are
                        // printed, objects by their GameObject name.
                        if (result is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                        else if (m.ReturnType != typeof(void))
                            EngineLoop.Print("call: " + c.gameObject.name + " " + method + " = " + (result is GameObject g ? g.name : result is Component rc ? rc.gameObject.name : result ?? "null"));
                        return true;
                    }
                return false;
            }

            /// <summary>An argument as the parameter's type: a number, true/false, a string, a vector "x,y" or "x,y,z" (a
            /// rotation as "pitch,yaw,roll"), or a scene object (or its component) by name.</summary>
            private static bool Convert(string arg, Type type, out object value)
            {
                // Null doubles as failure: any unsupported type, bad text or wrong count leaves
                // value null, and the method returns false.
                value = null;
                // A string parameter takes any text, the empty text included.
                if (type == typeof(string)) value = arg;
                else if (type == typeof(int) && int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) value = i;
                else if (type == typeof(float) && Num(arg, out var f)) value = f;
                else if (type == typeof(bool) && bool.TryParse(arg, out var b)) value = b;
                else if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion))
                {
                    // Parentheses are trimmed first so "(1,2,3)" and "1,2,3" both work. The count
                    // must match the type: three numbers fail for Vector2.
                    var parts = arg.Trim('(', ')').Split(',');
                    var v = new float[parts.Length];
                    for (int k = 0; k < parts.Length; k++) if (!Num(parts[k], out v[k])) return false;
                    if (type == typeof(Vector2) && v.Length == 2) value = new Vector2(v[0], v[1]);
                    else if (type == typeof(Vector3) && v.Length == 3) value = new Vector3(v[0], v[1], v[2]);
                    else if (type == typeof(Quaternion) && v.Length == 3) value = Quaternion.Euler(v[0], v[1], v[2]);
                }
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    var go = Named(arg);
                    // Objects are found through Named. For a component type the first component of
                    // that type on the object is used, and a missing object or component fails the
                    // conversion.
                    value = go == null ? null : type == typeof(GameObject) ? go : go.GetComponent(type);
                }
                return value != null;
            }
        }
    }
}
