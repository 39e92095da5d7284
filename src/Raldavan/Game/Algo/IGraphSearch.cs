/*
 * Declares generic graph contracts: a graph lists each node's neighbours, a search returns a path
 * of nodes between two nodes, and a traversal reports each visited node with an int to a callback.
 */
using System;
using System.Collections.Generic;

namespace Raldavan.Game.Algo
{
    public interface IGraphSearch<NodeType>
    {
        IList<NodeType> FindPath(NodeType fromNode, NodeType toNode, IGraph<NodeType> graph);
    }

    public interface IGraphTraverse<NodeType>
    {
        void Traverse(NodeType fromNode, IGraph<NodeType> graph, Action<NodeType, int> callback);
    }

    public interface IGraph<NodeType>
    {
        IList<NodeType> FindNeighbours(NodeType node);
    }
}
