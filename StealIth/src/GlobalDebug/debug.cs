/*
 * Holds global switches for debug, save/load, tutorial and sound. Assert always fails, reporting
 * its message wherever System.Diagnostics.Debug.Assert is active, and Message does nothing.
 */
using System.Diagnostics;

namespace GlobalDebug
{
    public static class Debug
    {
       public static bool IsDebug = false;
       public static bool SaveLoad = false;
       public static bool Tutorial = true;
       public static bool SoundOn = true;
       public static void Assert(string str)
       {
           System.Diagnostics.Debug.Assert(false, str);
       }
       public static void Message(string str)
       {
       }
    }
}
