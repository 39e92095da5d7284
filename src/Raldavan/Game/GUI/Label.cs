/*
 * Draws a text label: fills the background, measures the text with its font, and places it inside
 * the padded frame on each axis through ResolveLocation. Until they are set, alignment is Begin,
 * padding is zero and the background is transparent.
 */
using Raldavan.Game.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Raldavan.Game.GUI
{
    public enum ETextAlignment
    {
        Begin,
        End,
        Center
    }

    public class Label : GUIObject
    {
        private string _text;

        public string Text
        {
            // A null text reads as empty, so measuring and drawing always get a string.
            get { return _text ?? string.Empty; }
            set { _text = value; }
        }

        public SpriteFont Font { get; set; }

        public Color TextColor { get; set; }

        public Color BackgroundColor { get; set; }

        public ETextAlignment HorizontalAlignment { get; set; }

        public ETextAlignment VerticalAlignment { get; set; }

        public EdgeInsetsRect Padding { get; set; }

        public override void Draw(SpriteBatchEx spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null);

            spriteBatch.FillRectangle(OnScreenFrame, BackgroundColor);

            // Font must be set before drawing.
            Vector2 textSize = Font.MeasureString(Text);

            Vector2 position = new Vector2(
                ResolveLocation(HorizontalAlignment, OnScreenFrame.Left + Padding.Left,
                    OnScreenFrame.Right - Padding.Right,
                    textSize.X),
                ResolveLocation(VerticalAlignment, OnScreenFrame.Top + Padding.Top,
                    OnScreenFrame.Bottom - Padding.Bottom, textSize.Y));

            spriteBatch.DrawString(Font, Text, position, TextColor);

            spriteBatch.End();
        }

        public Label()
        {
            BackgroundColor = Color.Transparent;
        }

        /// <summary>
        /// Returns the start coordinate for text of size textSize within begin to end. Example with
        /// begin 10, end 110 and size 40: Begin gives 10, End gives 70, Center gives 40. Text
        /// longer than the span starts before begin under End or Center.
        /// </summary>
        private float ResolveLocation(ETextAlignment alignment, float begin, float end, float textSize)
        {
            switch (alignment)
            {
                case ETextAlignment.Begin:
                    return begin;
                case ETextAlignment.End:
                    return end - textSize;
                case ETextAlignment.Center:
                    return begin + ((end - begin) - textSize)/2;
                default:
                    // Reached by integer values cast into ETextAlignment that match no declared
                    // value.
                    throw new NotSupportedException();
            }
        }
    }
}
