public interface IColorAdd<TSelf, TScalar>
{
}
