/*
 * Draws text on screen through a chain of classes. The base keeps a running time, a finished flag
 * and a color. The string display draws fixed text at a position. The typing display grows its
 * shown text from a full string at a set rate, and the typewriter display also draws the newest
 * character on its own and plays a click as characters appear. Callers feed Update the elapsed
 * time each frame and call Draw while the shared SpriteBatch is between Begin and End.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using StealIth.Input;
using StealIth.Main;

namespace StealIth
{
    /// <summary>
    /// A generic object to be used when displaying any sort of effect or data
    /// </summary>
    class GenericDisplay
    {
        /// <summary>
        /// Read once when the type is initialized, so a later reassignment of Program.spriteBatch
        /// is not seen here.
        /// </summary>
        public static SpriteBatch spritebatch = Program.spriteBatch;
        public bool finished;
        protected float totalTime;
        protected Color color;

        public GenericDisplay(Color _color)
        {
            // Plain displays start finished; only the typing subclass clears this until its whole
            // text has appeared.
            finished = true;
            color = _color;
        }

        public virtual void Update(float time)
        {
            totalTime += time;
        }

        public virtual void Draw()
        {

        }
    }



    /// <summary>
    /// a GenericDisplay opject specific for drawing Strings
    /// </summary>
    class StringDisplay : GenericDisplay
    {
        public static SpriteFont font = Program.Content.Load<SpriteFont>("SpriteFont1");

        protected String text;
        protected Vector2 position;

        public StringDisplay(String _text, Vector2 _position, Color _color)
            : base(_color)
        {
            text = _text;
            position = _position;
        }

        public override void Draw()
        {
            spritebatch.DrawString(font, text, position, color);
        }

    }

    /// <summary>
    /// A StringDisplay that slowlt writes out
    /// </summary>
    class StringDisplayType : StringDisplay
    {

        protected String final;
        protected int progress;
        protected float rate;

        public StringDisplayType(String _text, float _rate, Vector2 _position, Color _color)
            : base("", _position, _color)
        {
            final = _text;
            rate = _rate;
            progress = 0;
            finished = false;
        }

        public override void Update(float time)
        {
            //other objects check to see if this object is finished before trying to modifing it
            if (finished) return;

            // Characters shown = round(totalTime × rate); rate 10 and totalTime 0.34 give 3.
            // totalTime excludes this frame because base.Update adds it afterwards, so the first
            // call shows nothing.
            progress = (int)Math.Round(totalTime * rate);

            // Clamps so Substring stays in range; for a 5-character string at rate 10 this trips
            // once totalTime reaches 0.5, after which Update returns early.
            if (progress >= final.Length)
            {
                progress = final.Length;
                finished = true;
            }

            text = final.Substring(0, progress);
            base.Update(time);
        }

        public override void Draw()
        {
            base.Draw();
        }
    }

    /// <summary>
    /// a Delayed StringDisplay for drawing characters over the top of the text
    /// 
    /// extends String Display
    /// </summary>
    class StringDisplayTypeWriter : StringDisplayType
    {
        /// <summary>
        /// Both assets are loaded once, at type initialization, through the content manager of the
        /// last entry in Program.app.games.
        /// </summary>
        protected static SoundEffect typewriterClick = Program.app.games.Last().Content.Load<SoundEffect>("Sound\\Type1");
        protected static SpriteFont BigFont = Program.app.games.Last().Content.Load<SpriteFont>("SpriteFont1");

        protected int previousProgress;

        public StringDisplayTypeWriter(String _text, float _rate, Vector2 _position, Color _color)
            : base(_text, _rate, _position, _color)
        {

        }

        public override void Draw()
        {

            if (!finished)
            {
                if (previousProgress != progress)
                {
                    if (GlobalDebug.Debug.SoundOn)
                    {
                        Random rng = new Random();
                        SoundEffectInstance effect = typewriterClick.CreateInstance();
                        // Volume falls between 0.5 and 1.0 and pitch between -0.5 and 0.5, so
                        // repeated clicks vary.
                        effect.Volume = 0.5f + (float)rng.NextDouble() / 2.0f;
                        effect.Pitch = ((float)rng.NextDouble() - 0.5f) / 1.0f;
                        effect.Play();
                        previousProgress = progress;
                        typewriterClick.Play();
                    }
                }
                // The last visible character is split off and drawn in BigFont, base.Draw draws
                // the rest, and text is then restored so drawing leaves the object unchanged.
                if (text.Length > 0)
                {
                    String oldText = text;
                    String bigChar = text.Substring(text.Length - 1);
                    text = text.Substring(0, text.Length - 1);

                    Vector2 theText = StringDisplay.font.MeasureString(text);
                    Vector2 bigText = BigFont.MeasureString(text);

                    // X stays the width of the shortened text, so the character lands right after
                    // it; Y becomes half the text height minus the BigFont height minus 2 pixels.
                    theText.Y = theText.Y / 2 - bigText.Y -2;

                    spritebatch.DrawString(BigFont, bigChar, position + theText, color);
                    base.Draw();
                    text = oldText;
                }


            }
            else
            {
                base.Draw();
            }



        }
    }
}
