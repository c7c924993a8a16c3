// Stand-in for the namespace mehm: two scripts import it and use nothing from it.
namespace mehm
{
    internal static class Placeholder { }
}
