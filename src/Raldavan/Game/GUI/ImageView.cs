/*
 * Shows one texture stretched to its on-screen frame, tinted gray when disabled and white
 * otherwise. LoadImage sizes the frame to the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Raldavan.Game.Graphics;
using Raldavan.Game.GUI.Events;

namespace Raldavan.Game.GUI
{
	public class ImageView : GUIObject
	{
		public Texture2D Image { get; set; }

		public override void Draw(SpriteBatchEx spriteBatch)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null);
			var tintColor = this.GetTintColorForState(this.ControlState);
			spriteBatch.Draw(this.Image, this.OnScreenFrame, tintColor);
			spriteBatch.End();
		}

		public ImageView LoadImage(Texture2D image)
		{
			this.Image = image;
			// Position is kept and the size comes from the texture. A 64x32 image at (10,20) gives
			// Frame (10,20,64,32).
			this.Frame = new Rectangle(this.Frame.X, this.Frame.Y, image.Width, image.Height);
			return this;
		}

		/// <summary>
		/// Возвращает цвет заливки, соответствующий заданному состоянию.
		/// </summary>
		/// <param name="controlState">Состояние.</param>
		/// <returns>Цвет заливки.</returns>
		private Color GetTintColorForState(GUIControlState controlState)
		{
			//NOTE: Включен режим "отключен"?
			if (controlState == GUIControlState.Disabled)
			{
				return Color.Gray;
			}
			return Color.White;
		}
	}
}
