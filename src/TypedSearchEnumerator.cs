    /*
     * Binds the search base to a typed node source whose core type is handed on as the glob
     * source, adding no behavior of its own beyond these generic constraints.
     */
    #pragma warning disable 1591
public abstract class TypedSearchEnumerator<TCore, TNode, TTree, TSink>: SearchEnumeratorBase where TCore: class, INodeCore<TCore, TNode, TTree, TSink> where TNode: class, INodeBase<TCore, TNode, TTree, TSink> where TTree: class, TNode, ITreeNode2<TCore, TNode, TTree, TSink>, IEnumerableCursor<TTree> where TSink: class, TNode, INodeSink<TCore, TNode, TTree, TSink>
{
    protected TypedSearchEnumerator(TCore source, FilePath path, GlobPattern glob, Capabilities2 capabilities, bool validatePath = true)
            : base(source, path, glob, capabilities, validatePath)
    {
    }
}
