public interface IAddOps<TSelf, TScalar>
{
}
