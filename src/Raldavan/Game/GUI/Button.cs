using Raldavan.Game.GUI.Events;
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Raldavan.Utils;
using Raldavan.Game.Graphics;

namespace Raldavan.Game.GUI
{
	/// <summary>
	/// Кнопка.
	/// </summary>
	public class Button : GUIObject
	{
		/// <summary>
		/// Both arrays are indexed by (int)GUIControlState and hold a slot for each state below
		/// MAX.
		/// </summary>
		private Texture2D[] _stateToImageMap = new Texture2D[(int)GUIControlState.MAX];
		private Color[] _stateToColorMap = ArrayHelper.Create((int)GUIControlState.MAX, Color.White);

		/// <summary>
		/// Событие нажатия на кнопку.
		/// </summary>
		public event EventHandler Click;

		public Button()
		{
			//NOTE: По умолчанию у всех кнопок стоит серый фон, если они отключены
			SetColorForState(Color.Gray, GUIControlState.Disabled);
		}

		/// <summary>
		/// Загружает изображения для основных состояний кнопки.
		/// </summary>
		/// <param name="normalImage">Обычное состояние.</param>
		/// <param name="selectedImage">Состояние <see cref="GUIControlState.Selected"/>.</param>
		/// <returns>Кнопка.</returns>
		public Button LoadImages(Texture2D normalImage, Texture2D selectedImage)
		{
			// The disabled state reuses the normal image, with the gray tint set in the
			// constructor.
			return SetImageForState(normalImage, GUIControlState.Normal)
				.SetImageForState(selectedImage, GUIControlState.Selected)
				.SetImageForState(normalImage, GUIControlState.Disabled)
				.CommitImages();
		}

		/// <summary>
		/// Задаёт изображение для заданного состояния.
		/// </summary>
		/// <param name="image">Изобрение.</param>
		/// <param name="state">Состояние.</param>
		/// <returns>Кнопка.</returns>
		public Button SetImageForState(Texture2D image, GUIControlState state)
		{
			_stateToImageMap[(int)state] = image;
			return this;
		}

		/// <summary>
		/// Возвращает изображение, соответствующее
		/// заданному состоянию.
		/// </summary>
		/// <param name="state">Состояние.</param>
		/// <returns>Изображение.</returns>
		public Texture2D GetImageForState(GUIControlState state)
		{
			return _stateToImageMap[(int)state];
		}

		/// <summary>
		/// Задаёт цвет заливки, соответствующий заданному состоянию.
		/// </summary>
		/// <param name="color">Цвет заливки.</param>
		/// <param name="state">Состояние.</param>
		/// <returns>Кнопка.</returns>
		public Button SetColorForState(Color color, GUIControlState state)
		{
			_stateToColorMap[(int)state] = color;
			return this;
		}

		/// <summary>
		/// Возвращает цвет заливки, соответствующий заданному состоянию.
		/// </summary>
		/// <param name="controlState">Состояние.</param>
		/// <returns>Цвет заливки.</returns>
		public Color GetTintColorForState(GUIControlState controlState)
		{
			return _stateToColorMap[(int)controlState];
		}

		/// <summary>
		/// Подтверждает загрузку кнопки для отображения.
		/// </summary>
		/// <returns>Кнопка.</returns>
		public Button CommitImages()
		{
			var image = GetImageForState(GUIControlState.Normal);
			// The frame is resized to the normal image, so that image must be set before this
			// call. A null image throws.
			this.Frame = new Rectangle(this.Frame.X, this.Frame.Y, image.Width, image.Height);
			return this;
		}

		public override void Draw(SpriteBatchEx spriteBatch)
		{
			// Each button opens and closes its own sprite batch, so it cannot be drawn inside an
			// open Begin.
			spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null);
			var tintColor = GetTintColorForState(ControlState);
			var image = GetImageForState(ControlState);
			spriteBatch.Draw(image, this.OnScreenFrame, tintColor);
			spriteBatch.End();
		}

		private int _touchId = InvalidTouchId;

		private const int InvalidTouchId = -1;

		protected override void OnReceiveEvent(GUIEvent guiEvent)
		{
			var touchEvent = guiEvent as TouchEvent;

			if (touchEvent == null)
			{
				//NOTE: Skip this invalid event.
				return;
			}
			// Hit-testing uses the on-screen frame, not the parent-relative Frame.
			var contains = this.OnScreenFrame.Contains(touchEvent.Location.Position);

			// Press or drag into the button starts tracking that touch id.
			if (ControlState == GUIControlState.Normal)
			{
				//NOTE: No event is pending.
				//NOTE: Let's see what's up.
				//NOTE: TouchLocationState: States of touch location based on its position, movement or timing.
				if (contains &&
					(touchEvent.Location.State == TouchLocationState.Pressed ||
					touchEvent.Location.State == TouchLocationState.Moved))
				{
					//NOTE: Okay, somebody pressed on me.
					//NOTE: Let them know that.
					ControlState = GUIControlState.Selected;
					_touchId = touchEvent.Location.Id;
					//NOTE: Mark this event as handled by this button.
					touchEvent.SetHandled(this);
				}
			}
			else if (ControlState == GUIControlState.Selected)
			{
				//NOTE: Pending event exists.
				//NOTE: Let's see what's up.
				if (_touchId == touchEvent.Location.Id)
				{
					//NOTE: This is our event.
					if (contains && touchEvent.Location.State == TouchLocationState.Released)
					{
						//NOTE: Somebody stopped pressing this object.
						_touchId = InvalidTouchId;
						// A click fires only when the touch is released inside the button.
						ControlState = GUIControlState.Normal;
						touchEvent.SetHandled(this);
						OnClick();
						return;
					}

					// Releasing outside cancels the press without a click.
					if (!contains && touchEvent.Location.State == TouchLocationState.Released)
					{
						//NOTE: Somebody stopped pressing this object.
						_touchId = InvalidTouchId;
						ControlState = GUIControlState.Normal;
						touchEvent.SetHandled(this);
						return;
					}

					//NOTE: Остальные варианты взаимодействий с моим элементом GUI учитываются как взаимодействия с этим элементом.
					touchEvent.SetHandled(this);
				}
			}
		}

		public void OnClick()
		{
			//NOTE: Invoke our event as clean as possible.
			if (Click != null)
			{
				Click(this, EventArgs.Empty);
			}
		}
	}
}
