// Stand-in for the DG.Tweening namespace: scripts import it but call nothing of it, so it holds
// only a type that makes the namespace exist.
namespace DG.Tweening
{
    internal static class Namespace { }
}
