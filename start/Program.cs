// The start program: plays Unity's part for the game. It registers the scenes, loads the first one,
// runs the frame loop and takes the host's input as typed commands on standard input.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public const string FirstScene = "UpdateStep";

    public static int Main(string[] args)
    {
        int frames = -1;
        bool ownServer = true;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames" && i + 1 < args.Length)
            {
                frames = int.Parse(args[++i]);
            }
            else if (args[i] == "--no-server")
            {
                // join a stand-in server that is already running
                ownServer = false;
            }
        }
        Scenes.Register();
        GameServer.StandInServer server = new GameServer.StandInServer(Scenes.Server);
        if (ownServer)
        {
            server.Start();
        }
        SceneManager.LoadScene(FirstScene);
        if (frames >= 0)
        {
            Run(frames);
            if (ownServer)
            {
                server.Stop();
            }
            return 0;
        }
        // the first frame loads the first scene, so that input meets it
        Frame();
        string line;
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            if (!Command(line.Trim()))
            {
                break;
            }
        }
        if (ownServer)
        {
            server.Stop();
        }
        return 0;
    }

    // real seconds a frame takes (the game's frame rate unless the fps command sets another)
    static float FrameSeconds = Engine.FrameTime;

    // Runs frames at the game's frame rate (Engine.FrameTime each), so that the network has its time.
    public static void Run(int frames)
    {
        for (int i = 0; i < frames && Engine.Running; i++)
        {
            Frame();
        }
    }

    static void Frame()
    {
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
        Engine.Step();
        int rest = (int)(FrameSeconds * 1000f) - (int)sw.ElapsedMilliseconds;
        if (rest > 0)
        {
            System.Threading.Thread.Sleep(rest);
        }
    }

    // Runs one typed command; returns false on quit.
    public static bool Command(string line)
    {
        if (line.Length == 0)
        {
            return true;
        }
        string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "quit":
                return false;
            case "frames":
                Run(parts.Length > 1 ? int.Parse(parts[1]) : 1);
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
                Frame();
                break;
            case "click":
                {
                    // a tap, as NGUI's UICamera gives it: press, release, click
                    GameObject go = Find(parts[1]);
                    if (go != null)
                    {
                        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                    Frame();
                    break;
                }
            case "fps":
                // a slow machine: from now on the host runs this many frames a second
                FrameSeconds = 1f / float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                break;
            case "slide":
                {
                    // drags a slider to a value from 0 to 1
                    GameObject go = Find(parts[1]);
                    UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
                    if (slider != null && parts.Length > 2)
                    {
                        slider.value = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    Frame();
                    break;
                }
            case "drag":
                {
                    // a drag of the pointer by (dx, dy): the mouse axes with the right button held for the camera,
                    // and, over an object, NGUI's OnDragStart, OnDrag(delta), OnDragEnd to it
                    string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    float dx = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 0f;
                    float dy = args.Length > 2 ? float.Parse(args[2], System.Globalization.CultureInfo.InvariantCulture) : 0f;
                    Engine.Drag(dx, dy);
                    GameObject go = args.Length > 3 ? Find(args[3]) : null;
                    if (go != null)
                    {
                        go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
                        go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
                    }
                    Frame();
                    break;
                }
            case "type":
                {
                    GameObject go = Find(parts[1]);
                    UIInput input = go != null ? go.GetComponent<UIInput>() : null;
                    if (input != null)
                    {
                        input.value = parts.Length > 2 ? parts[2] : string.Empty;
                    }
                    else
                    {
                        Console.WriteLine("no UIInput at " + parts[1]);
                    }
                    break;
                }
            case "tree":
                {
                    StringBuilder sb = new StringBuilder();
                    if (parts.Length > 1)
                    {
                        GameObject go = Find(parts[1]);
                        if (go != null)
                        {
                            Tree(go.transform, 0, sb);
                        }
                    }
                    else
                    {
                        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                        {
                            Tree(root.transform, 0, sb);
                        }
                    }
                    Console.Write(sb.ToString());
                    break;
                }
            default:
                Console.WriteLine("commands: click <path>, type <path> <text>, slide <path> <0..1>, fps <n>, key <KeyCode>, drag <dx> <dy> [path], frames <n>, tree [path], quit");
                break;
        }
        return true;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("not found: " + path);
        }
        return go;
    }

    // On a screen: the object or one above it is a widget, a panel, a list or a screen of the game's UI.
    static bool IsUI(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t.GetComponent<UIWidget>() != null || t.GetComponent<UIPanel>() != null || t.GetComponent<UIGrid>() != null || t.GetComponent<UITable>() != null
                || t.GetComponent<GUIManager>() != null || t.GetComponent<LoginPanel>() != null)
            {
                return true;
            }
        }
        return false;
    }

    static void Tree(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(t.name);
        if (!t.gameObject.activeSelf)
        {
            sb.Append(" (inactive)");
        }
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            sb.Append(" \"").Append(label.text).Append('"');
        }
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            sb.Append(" [").Append(sprite.spriteName).Append(']');
        }
        if (!IsUI(t) && t.position != Vector3.zero)
        {
            Vector3 p = t.position;
            sb.Append(System.FormattableString.Invariant($" @({p.x:0.##}, {p.y:0.##}, {p.z:0.##})"));
        }
        BaseController bc = t.GetComponent<BaseController>();
        if (bc != null && bc.components != null && bc.components.health != null && bc.components.health.maxHp > 0)
        {
            sb.Append(" hp ").Append(bc.components.health.currenthp).Append('/').Append(bc.components.health.maxHp);
        }
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Tree(t.GetChild(i), depth + 1, sb);
        }
    }
}
