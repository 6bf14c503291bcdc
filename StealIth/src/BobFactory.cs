/*
 * Turns a level's BobDef records into live game objects placed on a grid of 50-pixel-wide,
 * 90-pixel-tall cells. CreateBob returns null until Program.game exists. Otherwise it branches on
 * bit 0 of special. When that bit is clear, the type string picks a Player, an Enemy or a light
 * named by that string; when it is set, a light is always built at the def's cell. A created
 * Player is also stored as Program.game.player, and guards take their route from the paths list
 * passed in.
 */
using System.Collections.Generic;
using LevelDataChunk;
using Microsoft.Xna.Framework;
using GlobalDebug;

namespace StealIth
{
    public static class BobFactory
    {
        public static bobject2d CreateBob(BobDef bd, List<Path> paths)
        {
            if (Program.game == null)
            {
                return null;
            }
            if((bd.special&1)!=1)
            {
                // Truncates the stored grid coordinates toward zero (2.7 becomes 2), so objects
                // snap to a whole cell before scaling.
                bd.startX = (int)bd.startX;
                bd.startY = (int)bd.startY;
                switch (bd.type)
                {
                    case "start":
                        Player player = new Player();
                        // Cell 2,1 maps to (2*50+25, 1*90+50) = (125, 140), the horizontal centre
                        // of that cell.
                        player.Initialize((bd.startX * 50)+25, (bd.startY * 90) + 50, FrameList.GetFrame(FrameList.Player_Idle));
                        Program.game.player = player;
                        return player;
                    case "guard":
                        Enemy enemy = new Enemy();
                        //if a path is specified; 0 and the data's -1 both mean no path
                        if (bd.pathNumber > 0)
                        {
                            // pathNumber 1 selects paths[0]; a pathNumber greater than paths.Count
                            // throws.
                            enemy.path = paths[bd.pathNumber - 1]; //pathnumber -1 as 0 representd 'nopath', wich is why [0] is empty in the array
                            // nextStep(null) matches no step, so the guard begins at the path's
                            // first step.
                            enemy.step = enemy.path.nextStep(null);
                            enemy.Initialize((bd.startX * 50) + 25, (bd.startY * 90) + 50, FrameList.GetFrame(FrameList.BasicGuard_Walk));
                        }
                        else
                            enemy.Initialize((bd.startX * 50) + 25, (bd.startY * 90) + 50, FrameList.GetFrame(FrameList.BasicGuard_Walk));
                        return enemy;
                    default:
                        // Any other type is taken as a texture name under Images\LightZones. Its
                        // pixels are copied into LightColor, and the light is placed at the
                        // texture's own centre rather than at a grid cell.
                        Light light = new Light();
                        light.lightTex = Program.game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(@"Images\LightZones\" + bd.type);
                        light.LightColor = new Color[light.lightTex.Width * light.lightTex.Height];
                        light.lightTex.GetData(light.LightColor);
                        light.flags |= bobFlag.BOB_LIGHT_SOURCE;
                        light.Initialize(light.lightTex.Width/2, light.lightTex.Height/2, FrameList.GetFrame(999));
                        return light;
                }
            }
            else
            {
                Light light = new Light();
                light.lightTex = Program.game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(@"Images\LightZones\" + bd.type);
                light.LightColor = new Color[light.lightTex.Width * light.lightTex.Height];
                light.lightTex.GetData(light.LightColor);
                light.flags |= bobFlag.BOB_LIGHT_SOURCE;
                // Special lights do use the def's cell, but sit 45 rather than 50 pixels down it,
                // so cell 2,1 gives (125, 135).
                light.Initialize((bd.startX * 50)+25, (bd.startY * 90) +45, FrameList.GetFrame(999));
                return light;
            }
        }

    }
}
