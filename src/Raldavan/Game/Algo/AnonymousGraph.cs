using System;
using System.Collections.Generic;

namespace Raldavan.Game.Algo
{
	/// <summary>
	/// Граф, задаваемый неизвестно кем, неизвестно как, но очень хорошо.
	/// </summary>
	/// <remarks>
	/// Экземпляры этого класса целиком и полностью зависят от
	/// передаваемых в них коллбэков.
	/// Максимум на что способен этот класс - хранить вершины
	/// графа и передавать их вызывающему коду. Остальные функции
	/// (если вам надо, например, найти путь) делаются в отдельных 
	/// хелперах, за которые AnonymousGraph отвечает ровно в той
	/// степени, в которой он может их вызвать.
	/// </remarks>
	/// <typeparam name="NodeType">Тип вершины графа.</typeparam>
	public sealed class AnonymousGraph<NodeType> : IGraph<NodeType>
	{
		/// <summary>
		/// Функция, определяющая, каким образом получить
		/// список вершин, связанных с переданной в параметре.
		/// </summary>
		private Func<NodeType, IList<NodeType>> _callback;

		/// <summary>
		/// All neighbour logic lives in the callback. Whatever it returns, or throws, goes straight
		/// to the caller.
		/// </summary>
		public IList<NodeType> FindNeighbours(NodeType node)
		{
			return _callback(node);
		}

		/// <summary>
		/// The callback is checked only once, here, so FindNeighbours can rely on it being
		/// non-null.
		/// </summary>
		public AnonymousGraph(Func<NodeType, IList<NodeType>> callback)
		{
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

			_callback = callback;
		}
	}
}
