using Raldavan.Game.Algo.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldavan.Game.Algo
{
	/// <summary>
	/// Класс, реализующий алгоритм breadth-first multi-search.
	/// </summary>
	/// <typeparam name="NodeType">Тип, описывающий вершину графа.</typeparam>
	public class BFS<NodeType> : IGraphSearch<NodeType>, IGraphTraverse<NodeType>
	{
		/// <summary>
		/// Breadth-first order makes the returned path one with the fewest edges. The list runs
		/// from fromNode to toNode inclusive, and null means toNode cannot be reached.
		/// </summary>
		public IList<NodeType> FindPath(NodeType fromNode, NodeType toNode, IGraph<NodeType> graph)
		{
			// When start equals goal, the path is that single node and the graph is never queried.
			if (fromNode.Equals(toNode))
			{
				return new List<NodeType>()
				{
					fromNode,
				};
			}
			var startNode = new SearchNode<NodeType>(fromNode, null);
			// Nodes are marked visited when they are enqueued, not when they are dequeued, so each
			// node enters the queue at most once.
			var processedNodes = new HashSet<NodeType>()
			{
				startNode.Node,
			};
			var nodesQueue = new Queue<SearchNode<NodeType>>();
			//NOTE: Добавляем первую ноду в очередь для старта алгоритма
			nodesQueue.Enqueue(startNode);
			//NOTE: Пока есть ноды в очереди - работает процесс поиска пути
			while (nodesQueue.Count > 0)
			{
				var node = nodesQueue.Dequeue();
				foreach (var nodeAdjacent in graph.FindNeighbours(node.Node))
				{
					//NOTE: Если нода не была посещена ранее - добавляем её в очередь и помечаем как посещённую
					if (!processedNodes.Contains(nodeAdjacent))
					{
						//NOTE: Проверка на то, является ли текущая нода конечной.
						if (nodeAdjacent.Equals(toNode))
						{
							// The goal is caught while it is still a neighbour, one level before
							// it would be dequeued, and it is never added to processedNodes.
							return CreatePath(new SearchNode<NodeType>(toNode, node));
						}

						processedNodes.Add(nodeAdjacent);
						nodesQueue.Enqueue(new SearchNode<NodeType>(nodeAdjacent, node));
					}
				}
			}
			//NOTE: Если результат пуст, то путь найден не был.
			return null;
		}

		/// <summary>
		/// Every reachable node is reported exactly once, with Step as its edge distance from
		/// fromNode. The start node is reported with step 0.
		/// </summary>
		public void Traverse(NodeType fromNode, IGraph<NodeType> graph, Action<NodeType, int> callback)
		{
			var startNode = new SearchNode<NodeType>(fromNode, null, 0);
			var processedNodes = new HashSet<NodeType>()
			{
				startNode.Node,
			};
			var nodesQueue = new Queue<SearchNode<NodeType>>();
			nodesQueue.Enqueue(startNode);
			while (nodesQueue.Count > 0)
			{
				var node = nodesQueue.Dequeue();
				
				// The callback runs in dequeue order, so steps arrive in non-decreasing order.
				callback(node.Node, node.Step);

				foreach (var nodeAdjacent in graph.FindNeighbours(node.Node))
				{
					//NOTE: Если нода не была посещена ранее - добавляем её в очередь и помечаем как посещённую
					if (!processedNodes.Contains(nodeAdjacent))
					{
						processedNodes.Add(nodeAdjacent);
						nodesQueue.Enqueue(new SearchNode<NodeType>(nodeAdjacent, node, node.Step + 1));
					}
				}
			}
		}

		/// <summary>
		/// Создаёт список из нодов, ведущих из начального в конечный.
		/// </summary>
		/// <param name="lastNode">Последний нод.</param>
		/// <returns>Список из нодов, ведущих из начального в конечный.</returns>
		private IList<NodeType> CreatePath(SearchNode<NodeType> lastNode)
		{
			//NOTE: Мы знаем, что конец есть,
			var result = new List<NodeType>()
			{
				lastNode.Node,
			};
			//NOTE: теперь с помощью связей узнаем весь путь.
			while (lastNode.Parent != null)
			{
				lastNode = lastNode.Parent;
				result.Add(lastNode.Node);
			}
			// The parent chain is walked from the goal back to the start, so the list has to be
			// reversed.
			result.Reverse();

			return result;
		}
	}
}
