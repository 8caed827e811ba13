// Stand-in for JALRERIX.LEGACY, a resource assembly that no registry serves. The program only takes its Assembly.
namespace JALRERIX.LEGACY
{
    public class SharedResources { }
}
