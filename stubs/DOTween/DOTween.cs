// Stand-in for DOTween (DG.Tweening): the scripts only import its namespace, so it holds the one
// class that makes the namespace exist.
namespace DG.Tweening
{
    public static class DOTween { }
}
