/*
 * Requires implementing types to supply a static PixelFormat label and an integer limit.
 */
using System.Drawing.Imaging;
public interface ILabeled : IBounded2 {
    static abstract PixelFormat Label {
        get;
    }
    static abstract int Limit {
        get;
    }

}
