// Stand-in for a gamepad: these machines have none. A .NET startup hook (DOTNET_STARTUP_HOOKS)
// that attaches an SDL virtual game controller for player one in the game's own process, in the
// SDL library MonoGame loads, and sets its buttons, sticks and triggers from lines on standard
// input: "press A", "release A", "stick left 0 -1", "trigger right 1". Sticks take x and y from
// -1 to 1 with y up, as XNA reports them; triggers take 0 to 1. It does nothing else.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

internal class StartupHook
{
    public static void Initialize()
    {
        new Thread(() =>
        {
            VirtualPad.Attach();
            string line;
            while ((line = Console.In.ReadLine()) != null) VirtualPad.Apply(line);
        }) { IsBackground = true, Name = "virtual gamepad" }.Start();
    }
}

public static class VirtualPad
{
    const uint SDL_INIT_GAMECONTROLLER = 0x2000;
    const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

    /// <summary>
    /// SDL's default game controller layout, in button order.
    /// </summary>
    static readonly string[] buttons = { "a", "b", "x", "y", "back", "guide", "start", "leftstick", "rightstick",
        "leftshoulder", "rightshoulder", "dpadup", "dpaddown", "dpadleft", "dpadright" };

    static IntPtr joystick;

    static VirtualPad()
    {
        // The same file MonoGame loads, so both share one SDL.
        NativeLibrary.SetDllImportResolver(typeof(VirtualPad).Assembly, (name, assembly, path) =>
            NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0")));
    }

    [DllImport("SDL2")] static extern uint SDL_WasInit(uint flags);
    [DllImport("SDL2")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport("SDL2")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport("SDL2")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport("SDL2")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

    /// <summary>
    /// Waits for MonoGame to start SDL's game controllers, then plugs the pad in.
    /// </summary>
    public static void Attach()
    {
        while (SDL_WasInit(SDL_INIT_GAMECONTROLLER) == 0) Thread.Sleep(20);
        joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, buttons.Length, 1));
        Apply("trigger left 0");
        Apply("trigger right 0");
    }

    public static void Apply(string line)
    {
        string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2) return;
        int side = words[1] == "right" ? 1 : 0;
        switch (words[0])
        {
            case "press":
            case "release":
                SDL_JoystickSetVirtualButton(joystick, Array.IndexOf(buttons, words[1]), (byte)(words[0] == "press" ? 1 : 0));
                break;
            case "stick":
                SDL_JoystickSetVirtualAxis(joystick, side * 2, Axis(words[2]));
                SDL_JoystickSetVirtualAxis(joystick, side * 2 + 1, (short)-Axis(words[3]));
                break;
            case "trigger":
                // SDL reads a trigger's whole axis range, lowest for released.
                SDL_JoystickSetVirtualAxis(joystick, 4 + side, (short)(Axis(words[2]) * 2 - short.MaxValue));
                break;
        }
    }

    static short Axis(string value) => (short)(Math.Clamp(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture), -1, 1) * short.MaxValue);
}
