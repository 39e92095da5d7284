/*
 * Routes input events and drawing through a tree of GUIObject whose root covers the viewport.
 * Events passed to AddEvent are buffered and only dispatched on the next Update.
 * _touchManager.Update runs before the swap, so anything it queues is dispatched in that same
 * Update. The two lists are swapped so dispatch walks a list that new AddEvent calls don't touch.
 * Each event goes depth-first from the root until an object marks it handled. After that,
 * on-screen frames are refreshed, and Draw paints each object before its children.
 */
using Microsoft.Xna.Framework;
using Raldavan.Game.Graphics;
using Raldavan.Game.GUI.Events;
using Raldavan.Utils;
using System.Collections.Generic;

namespace Raldavan.Game.GUI
{
	/// <summary>
	/// Класс, описывающий неадаптивный интерфейс.
	/// </summary>
	public class GUIManager : IGUIManager
	{
		private GUIObject _root;

		private IList<GUIEvent> _futureEvents;

		private IList<GUIEvent> _currentEvents;

		private TouchManager _touchManager;
		
		public GameTime LastUpdateGameTime
		{
			get;
			private set;
		}

		public IScene Scene
		{
			get;
			private set;
		}

		public GUIManager(IScene scene)
		{
			Scene = scene;
			_root = new GUIObject();
			// The root frame is taken once here, from the viewport bounds at construction.
			_root.Frame = GameState.Instance.GraphicsDeviceProvider.Device.Viewport.Bounds;
			_futureEvents = new List<GUIEvent>();
			_currentEvents = new List<GUIEvent>();

			_touchManager = new TouchManager(this);
		}

		public void Update(GameTime gameTime)
		{
			// Set only for the duration of Update and reset to null at its end, so handlers
			// reached from dispatch can read the current frame time.
			LastUpdateGameTime = gameTime;

			//NOTE: Проверяем события.
			_touchManager.Update();

			//NOTE: Текущая очередь - старая, прошлый кадр уже отработан.
			ObjectHelper.Swap(ref _currentEvents, ref _futureEvents);
			// After the swap this list holds the events already dispatched last frame, so it is
			// emptied before new events arrive.
			_futureEvents.Clear();

			//NOTE: Перелопачиваем события.
			foreach (var item in _currentEvents)
			{
				HandleObjectOneShotGlobalEvent(_root, item);
			}

			UpdateOnScreenFrameForObjectWithChildren(_root);

			LastUpdateGameTime = null;
		}

		public void Draw(SpriteBatchEx spriteBatch)
		{
			DrawObjectWithChildren(_root, spriteBatch);
		}

		public void AddEvent(GUIEvent guiEvent)
		{
			_futureEvents.Add(guiEvent);
		}

		public GUIObject Root
		{
			get
			{
				return _root;
			}
		}

		private void DrawObjectWithChildren(GUIObject guiObject, SpriteBatchEx spriteBatch)
		{
			guiObject.Draw(spriteBatch);
			foreach (var child in guiObject.Children)
			{
				DrawObjectWithChildren(child, spriteBatch);
			}
		}

		private void UpdateOnScreenFrameForObjectWithChildren(GUIObject guiObject)
		{
			guiObject.UpdateOnScreenFrame();

			foreach (var child in guiObject.Children)
			{
				UpdateOnScreenFrameForObjectWithChildren(child);
			}
		}

		/// <summary>
		/// An object gets the event before its children and dispatch stops at the first handler.
		/// For example, if a panel handles a touch, the button inside it never sees it.
		/// </summary>
		private void HandleObjectOneShotGlobalEvent(GUIObject guiObject, GUIEvent guiEvent)
		{
			guiObject.ReceiveEvent(guiEvent);

			if (guiEvent.IsHandled)
				return;

			foreach (var child in guiObject.Children)
			{
				HandleObjectOneShotGlobalEvent(child, guiEvent);
				if (guiEvent.IsHandled)
					return;
			}
		}
	}
}
