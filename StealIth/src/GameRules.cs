namespace StealIth
{
    /// <summary>
    /// What using a tile does. A locked tile starts the minigame for game; an unlocked one, or a
    /// won minigame, opens the tile. Special rules belong to overlays already on the game list and
    /// start nothing.
    /// </summary>
    class GameRules
    {
        public enum gameType
        {
            unlockGame,
            safecrackGame,
            hackingGame
        }

        public enum picStyle
        {
            addpic,
            zeropic,
            none
        }

        public bool special;
        public bobject2d bobActivator;
        public Tile tileTarget;
        public bool alarmed;
        public bool locked = true;
        public int lockLevel;
        public gameType game;
        public picStyle changePic;

        public void Activate()
        {
            if (special) return;
            if (!locked)
            {
                Result(true);
                return;
            }
            MainGame level = Program.game;
            MiniGame miniGame;
            if (game == gameType.unlockGame) miniGame = new Unlock(level.parent, level.Content, level.graphics, level.spriteBatch);
            else if (game == gameType.safecrackGame) miniGame = new SafeCracker(level.parent, level.Content, level.graphics, level.spriteBatch);
            // There is no hacking minigame, so a computer runs the test game.
            else miniGame = new TestGame(level.parent, level.Content, level.graphics, level.spriteBatch);
            miniGame.parentGame = level;
            miniGame.Initialize(this);
            Program.app.games.Add(miniGame);
        }

        /// <summary>
        /// The outcome of using the tile: a win opens it and pays out its loot and switch once; a
        /// loss at an alarmed tile sends every guard after the player.
        /// </summary>
        public void Result(bool won)
        {
            if (special) return;
            if (!won)
            {
                // Every guard is alarmed as AI_alarm does it: surprised at once; the chase follows only
                // if it then sees the player (AI_checkChase).
                if (alarmed)
                    foreach (bobject2d other in Program.game.bobList)
                        if (other is Enemy) other.frame.gotoFrame(other, FrameList.GetFrame(FrameList.BasicGuard_Surprise));
                return;
            }
            if (changePic == picStyle.addpic) tileTarget.actPic++;
            else if (changePic == picStyle.zeropic) tileTarget.actPic = 0;
            tileTarget.flags &= ~TileFlag.LockLevel3;
            if ((tileTarget.flags & TileFlag.DoorClosed) != 0)
                tileTarget.flags = (tileTarget.flags & ~TileFlag.DoorClosed) | TileFlag.DoorOpen;
            // Item, cabinet, safe and computer share one field; clearing it pays the loot once.
            if ((tileTarget.flags & TileFlag.Op7) != 0)
            {
                bobActivator.loot += tileTarget.special;
                tileTarget.flags &= ~TileFlag.Op7;
            }
            if ((tileTarget.flags & TileFlag.RequiredInteraction) != 0)
            {
                bobActivator.activations++;
                tileTarget.flags &= ~TileFlag.RequiredInteraction;
            }
        }
    }
}
