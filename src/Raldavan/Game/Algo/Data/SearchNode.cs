namespace Raldavan.Game.Algo.Data
{
	/// <summary>
	/// Вершина поиска по графу со ссылкой на предыдущую вершину пути.
	/// </summary>
	public sealed class SearchNode<NodeType>
	{
		/// <summary>
		/// Предыдущая клетка на пути.
		/// </summary>
		public readonly SearchNode<NodeType> Parent;

		/// <summary>
		/// Вершина из графа, определяющая положение
		/// поиска в данный момент.
		/// </summary>
		public readonly NodeType Node;

		/// <summary>
		/// Шаг. Используется при траверсировании.
		/// </summary>
		public readonly int Step;

		/// <summary>
		/// Значение.
		/// </summary>
		public readonly int Value;

		public SearchNode(NodeType node, SearchNode<NodeType> parent)
			: this(node, parent, 0, 0)
		{
		}

		public SearchNode(NodeType node, SearchNode<NodeType> parent, int step)
			: this(node, parent, step, 0)
		{
		}

		public SearchNode(NodeType node, SearchNode<NodeType> parent, int step, int value)
		{
			Node = node;
			Parent = parent;
			Step = step;
			Value = value;
		}

		/// <summary>
		/// Equality and hashing look only at Node. Parent, Step and Value are ignored, so search
		/// nodes reached by different routes compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			//NOTE: Если со стороны вызывающего кода ошибка,
			// то InvalidCastException всё равно появится.
			return Node.Equals(((SearchNode<NodeType>)obj).Node);
		}

		/// <summary>
		/// This must stay consistent with Equals, which means hashing Node alone.
		/// </summary>
		public override int GetHashCode()
		{
			return Node.GetHashCode();
		}
	}
}
