using System.Collections.Generic;

// The roles of the four types of an entry tree: the source that lists the entries, any entry, a directory and a file.

/// <summary>The source that lists the entries of a tree.</summary>
public interface INodeCore<TCore, TNode, TTree, TSink> : IGlobSource
	where TCore : class, INodeCore<TCore, TNode, TTree, TSink>
	where TNode : class, INodeBase<TCore, TNode, TTree, TSink>
	where TTree : class, TNode, ITreeNode2<TCore, TNode, TTree, TSink>, IEnumerableCursor<TTree>
	where TSink : class, TNode, INodeSink<TCore, TNode, TTree, TSink>
{
}

/// <summary>An entry of a tree.</summary>
public interface INodeBase<TCore, TNode, TTree, TSink>
	where TCore : class, INodeCore<TCore, TNode, TTree, TSink>
	where TNode : class, INodeBase<TCore, TNode, TTree, TSink>
	where TTree : class, TNode, ITreeNode2<TCore, TNode, TTree, TSink>, IEnumerableCursor<TTree>
	where TSink : class, TNode, INodeSink<TCore, TNode, TTree, TSink>
{
}

/// <summary>A directory of a tree: it lists its entries and (through <see cref="IEnumerableCursor{T}"/>) its directories.</summary>
public interface ITreeNode2<TCore, TNode, TTree, TSink> : INodeBase<TCore, TNode, TTree, TSink>, ITreeNode<TNode>, IEnumerable<TNode>
	where TCore : class, INodeCore<TCore, TNode, TTree, TSink>
	where TNode : class, INodeBase<TCore, TNode, TTree, TSink>
	where TTree : class, TNode, ITreeNode2<TCore, TNode, TTree, TSink>, IEnumerableCursor<TTree>
	where TSink : class, TNode, INodeSink<TCore, TNode, TTree, TSink>
{
}

/// <summary>A file of a tree.</summary>
public interface INodeSink<TCore, TNode, TTree, TSink> : INodeBase<TCore, TNode, TTree, TSink>
	where TCore : class, INodeCore<TCore, TNode, TTree, TSink>
	where TNode : class, INodeBase<TCore, TNode, TTree, TSink>
	where TTree : class, TNode, ITreeNode2<TCore, TNode, TTree, TSink>, IEnumerableCursor<TTree>
	where TSink : class, TNode, INodeSink<TCore, TNode, TTree, TSink>
{
}

/// <summary>Lists items of its own kind.</summary>
public interface IEnumerableCursor<out T> : IEnumerable<T>
{
}

// The roles of a directory and a file in a pair collection (a directory's subdirectories and files).

public interface IContainer2<TLeft, TRight>
{
}

