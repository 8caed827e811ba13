public interface ILabeled : IBounded2 {
    static abstract RenderFlags Label {
        get;
    }
    static abstract int Limit {
        get;
    }

}
